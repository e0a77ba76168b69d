/*
 * Builds one cell of a texture grid: the cached image, or a "null" label when there is none, above
 * a read-only caption showing the index. Only cells with an image hook MouseMove, so only they can
 * start a drag, which carries the index as text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace UO_Dings
{
    class OverviewCell : StackPanel
    {
        int idx;

        public int Idx
        {
            get
            {
                return idx;
            }
        }

        public OverviewCell(int idx, int imgSize)
        {
            BitmapSource img = DataStorage.getTexture(idx);

            this.idx = idx;


            // The extra 27 pixels of height leave room for the caption. The extra 2 pixels of
            // width cover the image's left and right margins of 1.
            this.Height = imgSize + 27;
            this.Width = imgSize + 2;

            if (img != null)
            {
                Image pb = new Image();

                pb.Height = imgSize;
                pb.Width = imgSize;
                pb.Margin = new Thickness(1,1,1,2);
                pb.Source = img;
                this.Children.Add(pb);


                this.MouseMove += This_MouseMove;
            }
            else
            {
                Label l = new Label();
                l.Content = "null";
                // The 3 extra pixels match the image's top and bottom margins of 1 and 2, so
                // captions line up across image and label cells.
                l.Height = imgSize + 3;
                l.Width = imgSize + 2;
               
                // NaN means automatic width, so the label takes the width of its text.
                l.Width = Double.NaN;
                l.VerticalAlignment = VerticalAlignment.Center;
                l.VerticalContentAlignment = VerticalAlignment.Center;
                l.HorizontalAlignment = HorizontalAlignment.Center;
                l.HorizontalContentAlignment = HorizontalAlignment.Center;
                this.Children.Add(l);
                
            }

            TextBox txt = new TextBox();
            txt.HorizontalAlignment = HorizontalAlignment.Center;
            txt.VerticalAlignment = VerticalAlignment.Bottom;
            txt.IsReadOnly = true;
            // Decimal and hex, each padded to four digits: index 300 shows as "0300 = 0x012C".
            txt.Text = idx.ToString("D4") + " = 0x" + idx.ToString("X4");

            this.Children.Add(txt);
            

         


        }

        void This_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DoDragDrop blocks until the drop ends; the target receives the index as a
                // string, and only the copy effect is offered.
                DragDrop.DoDragDrop(this, idx.ToString(), DragDropEffects.Copy);

            }
        }


    }
}
