/*
 * Runs the editor window for texture smooth definitions. It fills a scroll view with one cell per
 * texture index, takes dropped indexes onto twelve combo boxes, and mirrors each edit into the
 * TextureSmoothCodeBlock picked in the list. selectedCodeBlock is the state the handlers share:
 * every input handler writes to it only when it is non-null, then calls updateCodePreview to
 * regenerate the preview text. Choosing a block runs the flow the other way, with
 * updateEntryFields copying the block back into the controls. Save writes the list as numbered
 * code blocks plus a name listing, and load appends the blocks that SmoothFileParser returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace UO_Dings
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Block being edited, or null when the list has no selection. Each handler that writes
        /// block data checks for null first, so edits made while it is null change only the
        /// controls.
        /// </summary>
        private TextureSmoothCodeBlock selectedCodeBlock;
        /// <summary>
        /// Boxes in the same order as the first twelve entries of
        /// TextureSmoothCodeBlock.colorLists. AutoCompleteButton_Click depends on this order,
        /// because it pairs colorBoxes[k] with colorLists[k].
        /// </summary>
        private ComboBox[] colorBoxes;

        public MainWindow()
        {
            InitializeComponent();

            // Textures must be loaded before the loop below, because the loop reads
            // DataStorage.maxIndex to decide how many cells to create.
            DataStorage.loadTextures();

            WrapPanel parent = new WrapPanel();

            TexturesScrollViewer.Content = parent;

            // Adds one cell for each index from 0 to maxIndex - 1, in index order.
            for (int i = 0; i < DataStorage.maxIndex; i++)
            {
                parent.Children.Add(new OverviewCell(i, 128));
            }

            colorBoxes = new ComboBox[]
            {
                ColorOneTopComboBox,
                ColorOneRightComboBox,
                ColorOneBottomComboBox,
                ColorOneLeftComboBox,
                ColorOneBigLeftTopComboBox,
                ColorOneBigRightTopComboBox,
                ColorOneBigLeftBottomComboBox,
                ColorOneBigRightBottomComboBox,
                ColorOneSmallLeftTopComboBox,
                ColorOneSmallRightTopComboBox,
                ColorOneSmallLeftBottomComboBox,
                ColorOneSmallRightBottomComboBox
            };
        }

        /// <summary>
        /// Dims a box while text data hovers over it as a drop cue. DragLeave and Drop restore full
        /// opacity.
        /// </summary>
        private void ComboBox_DragEnter(object sender, DragEventArgs e)
        {
            ComboBox box = sender as ComboBox;

            if (box != null)
            {
                if (e.Data.GetDataPresent(DataFormats.StringFormat))
                {
                    box.Opacity = 0.5;
                }
            }
        }

        private void ComboBox_DragOver(object sender, DragEventArgs e)
        {
            // Refuses the drop by default, so only text payloads get a copy or move cursor.
            e.Effects = DragDropEffects.None;

            if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                e.Effects = DragDropEffects.Copy | DragDropEffects.Move;
            }
        }

        private void ComboBox_DragLeave(object sender, DragEventArgs e)
        {
            ComboBox box = sender as ComboBox;

            if (box != null)
            {
                box.Opacity = 1;
            }
        }

        /// <summary>
        /// Adds the dropped texture index as a new item in the box and selects it. It also adds the
        /// index to the list of the selected block that matches the box's name. With no block
        /// selected only the box changes, and the next selection change rebuilds the box from the
        /// block anyway.
        /// </summary>
        private void ComboBox_Drop(object sender, DragEventArgs e)
        {
            ComboBox box = sender as ComboBox;

            if (box != null)
            {

                if (e.Data.GetDataPresent(DataFormats.StringFormat))
                {
                    String textureString = (String)e.Data.GetData(DataFormats.StringFormat);

                    // Opacity is restored before parsing, so a payload that is rejected below
                    // still undims the box.
                    box.Opacity = 1;

                    // Only a decimal texture index is taken; other text, such as words dragged in
                    // from another window, is ignored.
                    Int32 idx;
                    if (!Int32.TryParse(textureString, out idx))
                    {
                        return;
                    }

                    ComboBoxItem newItem = new ComboBoxItem();
                    newItem.Content = new OverviewCell(idx, 64);

                    box.Items.Add(newItem);
                    // Selecting the new last item makes the box show the texture that was just
                    // dropped.
                    box.SelectedIndex = box.Items.Count - 1;

                    // The string tests must match the box names used in the window markup. A box
                    // whose name matches no branch still gets the item, but no block list receives
                    // the index.
                    if (selectedCodeBlock != null)
                    {
                        if (box.Name.Equals("ColorOneTopComboBox"))
                        {
                            selectedCodeBlock.colorOneTop.Add(idx);
                        }
                        else if (box.Name.Equals("ColorOneRightComboBox"))
                        {
                            selectedCodeBlock.colorOneRight.Add(idx);
                        }
                        else if (box.Name.Equals("ColorOneBottomComboBox"))
                        {
                            selectedCodeBlock.colorOneBottom.Add(idx);
                        }
                        else if (box.Name.Equals("ColorOneLeftComboBox"))
                        {
                            selectedCodeBlock.colorOneLeft.Add(idx);
                        }
                        else if (box.Name.Equals("ColorOneBigLeftTopComboBox"))
                        {
                            selectedCodeBlock.colorOneBigLeftTop.Add(idx);
                        }
                        else if (box.Name.Equals("ColorOneBigRightTopComboBox"))
                        {
                            selectedCodeBlock.colorOneBigRightTop.Add(idx);
                        }
                        else if (box.Name.Equals("ColorOneBigLeftBottomComboBox"))
                        {
                            selectedCodeBlock.colorOneBigLeftBottom.Add(idx);
                        }
                        else if (box.Name.Equals("ColorOneBigRightBottomComboBox"))
                        {
                            selectedCodeBlock.colorOneBigRightBottom.Add(idx);
                        }
                        else if (box.Name.Equals("ColorOneSmallLeftTopComboBox"))
                        {
                            selectedCodeBlock.colorOneSmallLeftTop.Add(idx);
                        }
                        else if (box.Name.Equals("ColorOneSmallRightTopComboBox"))
                        {
                            selectedCodeBlock.colorOneSmallRightTop.Add(idx);
                        }
                        else if (box.Name.Equals("ColorOneSmallLeftBottomComboBox"))
                        {
                            selectedCodeBlock.colorOneSmallLeftBottom.Add(idx);
                        }
                        else if (box.Name.Equals("ColorOneSmallRightBottomComboBox"))
                        {
                            selectedCodeBlock.colorOneSmallRightBottom.Add(idx);
                        }
                    }
                }

                updateCodePreview();
            }
        }

        /// <summary>
        /// Turns the hex text into a colour for the swatch and for the selected block. Only the
        /// first six characters are read, so text longer than six characters is cut off.
        /// </summary>
        private void ColorOneTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            String content = ColorOneTextBox.Text;
            if (content.Length < 6) {
                // Zeros are inserted at the caret into this local copy only, and the box keeps its
                // short text. Typing "FF" with the caret at the end gives "FF0000": red 255, green
                // 0, blue 0.
                content = content.Insert(ColorOneTextBox.SelectionStart, new String('0', 6 - content.Length));
            }
            // Pasted text passes PreviewTextInput, so text that is not all hex leaves the colour
            // unchanged.
            if (!content.All(Uri.IsHexDigit))
            {
                return;
            }
            // Each pair of hex digits becomes one channel. At this point the string has at least
            // six characters, all hex digits, so the conversions cannot fail on format.
            byte r = Convert.ToByte(content.Substring(0, 2), 16);
            byte g = Convert.ToByte(content.Substring(2, 2), 16);
            byte b = Convert.ToByte(content.Substring(4, 2), 16);
            // The swatch is updated even when no block is selected.
            ColorOneColorBox.Fill = new SolidColorBrush(Color.FromRgb(r, g, b));
            if (selectedCodeBlock != null)
            {
                selectedCodeBlock.colorOne = Color.FromRgb(r, g, b);
            }
            updateCodePreview();
        }

        /// <summary>
        /// Rejects any typed text that does not parse as a hex number, so a key such as "g" never
        /// reaches the box. Length is not limited here; the TextChanged handler reads only the
        /// first six characters.
        /// </summary>
        private void ColorOneTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Int32 integerCheck;
            e.Handled = !Int32.TryParse(e.Text, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out integerCheck);
        }

        /// <summary>
        /// Works like ColorOneTextBox_TextChanged, but for the second colour and ColorTwoColorBox.
        /// Zero padding at the caret and the all-hex check behave the same way.
        /// </summary>
        private void ColorTwoTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            String content = ColorTwoTextBox.Text;
            if (content.Length < 6) {
                content = content.Insert(ColorTwoTextBox.SelectionStart, new String('0', 6 - content.Length));
            }
            // Text that is not all hex, such as pasted text, leaves the swatch and the stored
            // second colour unchanged.
            if (!content.All(Uri.IsHexDigit))
            {
                return;
            }
            byte r = Convert.ToByte(content.Substring(0, 2), 16);
            byte g = Convert.ToByte(content.Substring(2, 2), 16);
            byte b = Convert.ToByte(content.Substring(4, 2), 16);
            ColorTwoColorBox.Fill = new SolidColorBrush(Color.FromRgb(r, g, b));
            if (selectedCodeBlock != null)
            {
                selectedCodeBlock.colorTwo = Color.FromRgb(r, g, b);
            }
            updateCodePreview();
        }

        /// <summary>
        /// Same hex-only filter as the colour-one box.
        /// </summary>
        private void ColorTwoTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Int32 integerCheck;
            e.Handled = !Int32.TryParse(e.Text, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out integerCheck);
        }

        /// <summary>
        /// A new block starts named "NewDefinition", with black colours, value 0 and empty lists.
        /// Selecting it runs CodeBlocksListBox_SelectionChanged, which loads it into the fields.
        /// </summary>
        private void NewCodeBlockButton_Click(object sender, RoutedEventArgs e)
        {
            TextureSmoothCodeBlock codeBlock = new TextureSmoothCodeBlock("NewDefinition");
            CodeBlocksListBox.Items.Add(codeBlock);
            CodeBlocksListBox.SelectedIndex = CodeBlocksListBox.Items.Count - 1;
        }

        private void CodeBlocksListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This must be assigned before updateEntryFields runs. Setting the text boxes fires
            // their TextChanged handlers, which write back into selectedCodeBlock, so the block
            // receives its own values rather than the previous block's. The cast gives null when
            // the selection is cleared.
            selectedCodeBlock = (TextureSmoothCodeBlock)CodeBlocksListBox.SelectedItem;
            updateCodePreview();
            updateEntryFields();
        }

        /// <summary>
        /// Updates the preview for the auto generated textures.smooth entry for the currently selected entry.
        /// </summary>
        private void updateCodePreview()
        {
            // Guarded against null because handlers that call this can run before the named
            // preview box is assigned.
            if (PreviewCodeTextBox != null)
            {
                if (selectedCodeBlock != null)
                {
                    PreviewCodeTextBox.Text = selectedCodeBlock.GenerateCode();
                }
                else
                {
                    // With no block selected the preview is blanked instead of left showing a
                    // removed or deselected block.
                    PreviewCodeTextBox.Text = "";
                }
            }
        }

        /// <summary>
        /// Updates the Entry Fields with data from the currently selected <see cref="TextureSmoothCodeBlock"/> object. If <see cref="selectedCodeBlock"/>
        /// is null, all fields are cleared (set to their defaults).
        /// </summary>
        private void updateEntryFields()
        {
            if (selectedCodeBlock != null)
            {
                // Setting NameTextBox fires NameTextBox_TextChanged, which writes the same name
                // back and refreshes the list.
                NameTextBox.Text = selectedCodeBlock.name;
                // Colours are written as uppercase two-digit hex per channel, so red 0, green 255,
                // blue 128 gives "00FF80". The TextChanged handler then parses this text back to
                // the same colour.
                ColorOneTextBox.Text = selectedCodeBlock.colorOne.R.ToString("X2") + selectedCodeBlock.colorOne.G.ToString("X2") + selectedCodeBlock.colorOne.B.ToString("X2");
                ColorTwoTextBox.Text = selectedCodeBlock.colorTwo.R.ToString("X2") + selectedCodeBlock.colorTwo.G.ToString("X2") + selectedCodeBlock.colorTwo.B.ToString("X2");
                UnkownValueTextBox.Text = selectedCodeBlock.unkownValue.ToString();
                // Each box is cleared and rebuilt from the block's list, so after a selection
                // change the box items and list entries match one to one, in order. Setting
                // SelectedIndex to 0 shows the first texture.
                ColorOneTopComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneTop)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneTopComboBox.Items.Add(currentItem);
                }
                ColorOneTopComboBox.SelectedIndex = 0;
                ColorOneRightComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneRight)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneRightComboBox.Items.Add(currentItem);
                }
                ColorOneRightComboBox.SelectedIndex = 0;
                ColorOneBottomComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneBottom)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneBottomComboBox.Items.Add(currentItem);
                }
                ColorOneBottomComboBox.SelectedIndex = 0;
                ColorOneLeftComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneLeft)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneLeftComboBox.Items.Add(currentItem);
                }
                ColorOneLeftComboBox.SelectedIndex = 0;
                ColorOneBigLeftTopComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneBigLeftTop)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneBigLeftTopComboBox.Items.Add(currentItem);
                }
                ColorOneBigLeftTopComboBox.SelectedIndex = 0;
                ColorOneBigRightTopComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneBigRightTop)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneBigRightTopComboBox.Items.Add(currentItem);
                }
                ColorOneBigRightTopComboBox.SelectedIndex = 0;
                ColorOneBigLeftBottomComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneBigLeftBottom)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneBigLeftBottomComboBox.Items.Add(currentItem);
                }
                ColorOneBigLeftBottomComboBox.SelectedIndex = 0;
                ColorOneBigRightBottomComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneBigRightBottom)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneBigRightBottomComboBox.Items.Add(currentItem);
                }
                ColorOneBigRightBottomComboBox.SelectedIndex = 0;
                ColorOneSmallLeftTopComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneSmallLeftTop)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneSmallLeftTopComboBox.Items.Add(currentItem);
                }
                ColorOneSmallLeftTopComboBox.SelectedIndex = 0;
                ColorOneSmallRightTopComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneSmallRightTop)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneSmallRightTopComboBox.Items.Add(currentItem);
                }
                ColorOneSmallRightTopComboBox.SelectedIndex = 0;
                ColorOneSmallLeftBottomComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneSmallLeftBottom)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneSmallLeftBottomComboBox.Items.Add(currentItem);
                }
                ColorOneSmallLeftBottomComboBox.SelectedIndex = 0;
                ColorOneSmallRightBottomComboBox.Items.Clear();
                foreach (int textureIndex in selectedCodeBlock.colorOneSmallRightBottom)
                {
                    ComboBoxItem currentItem = new ComboBoxItem();
                    currentItem.Content = new OverviewCell(textureIndex, 64);
                    ColorOneSmallRightBottomComboBox.Items.Add(currentItem);
                }
                ColorOneSmallRightBottomComboBox.SelectedIndex = 0;
            }
            else
            {
                // selectedCodeBlock is null here, so the TextChanged handlers fired by these
                // assignments update only the swatches, to black, and the preview.
                NameTextBox.Text = "";
                ColorOneTextBox.Text = "000000";
                ColorTwoTextBox.Text = "000000";
                UnkownValueTextBox.Text = "0";
                ColorOneTopComboBox.Items.Clear();
                ColorOneRightComboBox.Items.Clear();
                ColorOneBottomComboBox.Items.Clear();
                ColorOneLeftComboBox.Items.Clear();
                ColorOneBigLeftTopComboBox.Items.Clear();
                ColorOneBigRightTopComboBox.Items.Clear();
                ColorOneBigLeftBottomComboBox.Items.Clear();
                ColorOneBigRightBottomComboBox.Items.Clear();
                ColorOneSmallLeftTopComboBox.Items.Clear();
                ColorOneSmallRightTopComboBox.Items.Clear();
                ColorOneSmallLeftBottomComboBox.Items.Clear();
                ColorOneSmallRightBottomComboBox.Items.Clear();
            }
        }

        /// <summary>
        /// Stores the unknown value in the selected block when the text parses as an Int32, then
        /// refreshes the preview either way.
        /// </summary>
        private void UnkownValueTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            String valueString = ((TextBox)sender).Text;
            // An empty box, a number too large for Int32 or pasted text that is not a number
            // leaves the stored value unchanged.
            Int32 value;
            if (selectedCodeBlock != null && valueString.Length > 0 && Int32.TryParse(valueString, out value))
            {
                selectedCodeBlock.unkownValue = value;
            }
            updateCodePreview();
        }

        private void UnkownValueTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Int32 integerCheck;
            // The Integer style allows a sign, but a lone "-" does not parse. As a result only
            // digits can be typed, and a negative value can arrive only by pasting.
            e.Handled = !Int32.TryParse(e.Text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out integerCheck);
        }

        /// <summary>
        /// Shows two save dialogs in turn. The first writes each block as "index=" plus its
        /// generated code, followed by two blank lines. The second writes one "index=name" line per
        /// block. The index is the block's list position, so the numbers always run consecutively
        /// from 0, even after deletions. Cancelling the first dialog still shows the second.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.AddExtension = true;
            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.Filter = "Text documents|*.txt";
            saveFileDialog.FileName = "texture_smooth";
            saveFileDialog.InitialDirectory = Directory.GetCurrentDirectory();
            // With the prompt off, an existing file is replaced without asking, because openWriter
            // opens it with append set to false.
            saveFileDialog.OverwritePrompt = false;
            saveFileDialog.Title = "Save smooth data";

            if (saveFileDialog.ShowDialog() == true)
            {
                // If the file cannot be opened, the method returns at once, so the listing dialog
                // is not shown either.
                StreamWriter writer = openWriter(saveFileDialog.FileName, "Save smooth data");
                if (writer == null)
                {
                    return;
                }

                for (int i = 0; i < CodeBlocksListBox.Items.Count; i++)
                {
                    TextureSmoothCodeBlock current = (TextureSmoothCodeBlock)CodeBlocksListBox.Items.GetItemAt(i);
                    writer.WriteLine(i + "=" + current.GenerateCode());
                    writer.WriteLine();
                    writer.WriteLine();
                }
                writer.WriteLine();
                writer.Flush();
                writer.Close();
            }

            // The same dialog object is reused, keeping its filter, extension and folder settings
            // while offering a new default file name and title.
            saveFileDialog.FileName = "Auflistung";
            saveFileDialog.Title = "Save listing";
            if (saveFileDialog.ShowDialog() == true)
            {
                StreamWriter writer = openWriter(saveFileDialog.FileName, "Save listing");
                if (writer == null)
                {
                    return;
                }

                for (int i = 0; i < CodeBlocksListBox.Items.Count; i++)
                {
                    TextureSmoothCodeBlock current = (TextureSmoothCodeBlock)CodeBlocksListBox.Items.GetItemAt(i);
                    // Listing lines hold only position and name, for example "0=NewDefinition".
                    writer.WriteLine(i + "=" + current.name);
                }
                writer.WriteLine();
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Opens a file for writing. A file that cannot be opened, such as a read-only one, is
        /// reported under the dialog's title and null is returned, so the blocks stay in the list
        /// to be saved elsewhere.
        /// </summary>
        private static StreamWriter openWriter(String fileName, String title)
        {
            try
            {
                return new StreamWriter(fileName, false, System.Text.Encoding.Default);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, title);
                return null;
            }
        }

        private void NameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the block's name in step with the box. The refresh redraws the list entries so
            // the entry shows the new name.
            if (selectedCodeBlock != null)
            {
                selectedCodeBlock.name = NameTextBox.Text;
                CodeBlocksListBox.Items.Refresh();
            }
        }

        /// <summary>
        /// Finds the last box that holds any item and the highest texture index across all boxes.
        /// It then gives every later box one new index, counting up from that maximum. For example,
        /// if boxes 0 to 2 are filled and the highest index is 100, index is 2 and boxes 3 to 11
        /// receive 101 to 109.
        /// </summary>
        private void AutoCompleteButton_Click(object sender, RoutedEventArgs e)
        {
            Int32 index = -1;
            // Because the maximum starts at 0, indexes of 0 or below never raise it, and counting
            // then starts at 1.
            Int32 value = 0;
            for (int i = 0; i < colorBoxes.Length; i++)
            {
                if (colorBoxes[i].Items.Count > 0)
                {
                    index = i;
                    foreach (ComboBoxItem item in colorBoxes[i].Items)
                    {
                        if (((OverviewCell)item.Content).Idx > value)
                        {
                            value = ((OverviewCell)item.Content).Idx;
                        }
                    }
                }
            }

            // index stays -1 when every box is empty, so nothing is added. When box 11 is filled,
            // the loop below runs zero times.
            if (selectedCodeBlock != null && index > -1 && index < colorBoxes.Length)
            {
                for (int i = 1; i < colorBoxes.Length - index; i++)
                {
                    ComboBoxItem newItem = new ComboBoxItem();
                    newItem.Content = new OverviewCell(value + i, 64);

                    // The index goes into the box and into colorLists at the same position. The
                    // boxes' selected items are left as they were.
                    colorBoxes[i + index].Items.Add(newItem);
                    selectedCodeBlock.colorLists[i + index].Add(value + i);
                }
                updateCodePreview();
            }
        }

        /// <summary>
        /// Loads a file chosen in the dialog and appends its blocks after those already listed. It
        /// then selects entry 0, which is the first loaded block only when the list was empty
        /// beforehand.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.AddExtension = true;
            openFileDialog.DefaultExt = "txt";
            openFileDialog.Filter = "Text documents|*.txt";
            openFileDialog.FileName = "texture_smooth";
            openFileDialog.InitialDirectory = Directory.GetCurrentDirectory();

            if (openFileDialog.ShowDialog() == true)
            {
                // A file that does not parse, such as the listing that Save writes, is reported
                // and adds nothing.
                LinkedList<TextureSmoothCodeBlock> loaded;
                try
                {
                    loaded = SmoothFileParser.parseSmoothFile(openFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Load smooth data");
                    return;
                }
                foreach (TextureSmoothCodeBlock codeBlock in loaded)
                {
                    CodeBlocksListBox.Items.Add(codeBlock);
                }
                CodeBlocksListBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Delete removes the selected block from the list. selectedCodeBlock itself changes only
        /// through CodeBlocksListBox_SelectionChanged.
        /// </summary>
        private void CodeBlocksListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && CodeBlocksListBox.SelectedIndex >= 0)
            {
                CodeBlocksListBox.Items.RemoveAt(CodeBlocksListBox.SelectedIndex);
            }
        }

        /// <summary>
        /// Delete removes one texture from a box and from the matching list of the selected block.
        /// With the drop-down open, the highlighted item is removed; otherwise the selected item
        /// is. When nothing is highlighted or selected, nothing happens.
        /// </summary>
        private void ColorComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            ComboBox box = (ComboBox)sender;
            if (e.Key == Key.Delete)
            {
                Int32 removeValue;
                if (box.IsDropDownOpen)
                {
                    Int32 highlighted = getHighlightedItemIndex(box);
                    if (highlighted == -1)
                    {
                        return;
                    }
                    // The value is read before the item is removed, because it is needed below to
                    // find the entry in the block's list.
                    removeValue = ((OverviewCell)((ComboBoxItem)box.Items.GetItemAt(highlighted)).Content).Idx;
                    box.Items.RemoveAt(highlighted);
                }
                else
                {
                    if (box.SelectedIndex == -1)
                    {
                        return;
                    }
                    removeValue = ((OverviewCell)((ComboBoxItem)box.Items.GetItemAt(box.SelectedIndex)).Content).Idx;
                    box.Items.RemoveAt(box.SelectedIndex);
                }

                // List.Remove drops the first entry equal to the value. With entries 5, 7, 5,
                // removing the last 5 from the box removes the first 5 from the list, so counts
                // stay equal but positions can differ.
                if (selectedCodeBlock != null)
                {
                    if (box.Name.Equals("ColorOneTopComboBox"))
                    {
                        selectedCodeBlock.colorOneTop.Remove(removeValue);
                    }
                    else if (box.Name.Equals("ColorOneRightComboBox"))
                    {
                        selectedCodeBlock.colorOneRight.Remove(removeValue);
                    }
                    else if (box.Name.Equals("ColorOneBottomComboBox"))
                    {
                        selectedCodeBlock.colorOneBottom.Remove(removeValue);
                    }
                    else if (box.Name.Equals("ColorOneLeftComboBox"))
                    {
                        selectedCodeBlock.colorOneLeft.Remove(removeValue);
                    }
                    else if (box.Name.Equals("ColorOneBigLeftTopComboBox"))
                    {
                        selectedCodeBlock.colorOneBigLeftTop.Remove(removeValue);
                    }
                    else if (box.Name.Equals("ColorOneBigRightTopComboBox"))
                    {
                        selectedCodeBlock.colorOneBigRightTop.Remove(removeValue);
                    }
                    else if (box.Name.Equals("ColorOneBigLeftBottomComboBox"))
                    {
                        selectedCodeBlock.colorOneBigLeftBottom.Remove(removeValue);
                    }
                    else if (box.Name.Equals("ColorOneBigRightBottomComboBox"))
                    {
                        selectedCodeBlock.colorOneBigRightBottom.Remove(removeValue);
                    }
                    else if (box.Name.Equals("ColorOneSmallLeftTopComboBox"))
                    {
                        selectedCodeBlock.colorOneSmallLeftTop.Remove(removeValue);
                    }
                    else if (box.Name.Equals("ColorOneSmallRightTopComboBox"))
                    {
                        selectedCodeBlock.colorOneSmallRightTop.Remove(removeValue);
                    }
                    else if (box.Name.Equals("ColorOneSmallLeftBottomComboBox"))
                    {
                        selectedCodeBlock.colorOneSmallLeftBottom.Remove(removeValue);
                    }
                    else if (box.Name.Equals("ColorOneSmallRightBottomComboBox"))
                    {
                        selectedCodeBlock.colorOneSmallRightBottom.Remove(removeValue);
                    }

                    updateCodePreview();
                }
            }
        }

        /// <summary>
        /// Returns the position of the first item whose IsHighlighted flag is set, or -1 when none
        /// is. Every item in these boxes is added as a ComboBoxItem, so the loop's cast holds.
        /// </summary>
        private Int32 getHighlightedItemIndex(ComboBox box)
        {
            foreach (ComboBoxItem item in box.Items)
            {
                if (item.IsHighlighted)
                {
                    return box.Items.IndexOf(item);
                }
            }
            return -1;
        }
    }
}
