using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace SymeMex.UI
{
    /// <summary>
    /// A header button that shows one icon from the program's Resources folder.
    /// </summary>
    public class ButtonControl : Button
    {
        public void SetImage(string strImage)
        {
            Content = new Image { Source = new BitmapImage(new Uri("pack://application:,,,/Resources/" + strImage)) };
        }
    }
}
