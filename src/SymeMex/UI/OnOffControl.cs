using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SymeMex.UI
{
    /// <summary>
    /// An on/off switch. Selected binds two-way by default and follows the check box state.
    /// </summary>
    public class OnOffControl : CheckBox
    {
        public static readonly DependencyProperty SelectedProperty = DependencyProperty.Register(
            "Selected", typeof(bool), typeof(OnOffControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public OnOffControl()
        {
            SetBinding(IsCheckedProperty, new Binding("Selected") { Source = this, Mode = BindingMode.TwoWay });
        }

        public bool Selected
        {
            get { return (bool)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }
    }
}
