/*
 * Attached to a TextBox, this checks its text as a number against Min and Max through
 * Validator.ValidateNumber each time the box is about to lose keyboard focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using SymeMex.Models;

namespace SymeMex.UI
{
    public class ValidateTextBoxBehaviour : Behavior<TextBox>
    {
        #region Public properties
        public string Min { get; set; }
        public string Max { get; set; }
        public string Label { get; set; }
        #endregion

        #region Methods

        protected override void OnAttached()
        {
            AssociatedObject.PreviewLostKeyboardFocus += AssociatedObjectOnLostFocus;
            base.OnAttached();
        }
        
        protected override void OnDetaching()
        {
            AssociatedObject.PreviewLostKeyboardFocus -= AssociatedObjectOnLostFocus;
            base.OnDetaching();
        }

        private void AssociatedObjectOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            var validated = Validator.ValidateNumber(Label, ((TextBox)sender).Text, Min, Max, true);
            // Marking the preview event handled when validation fails cancels the focus change,
            // which keeps the user in the box until the value passes.
            routedEventArgs.Handled = !validated;
        }

        #endregion
    }
}
