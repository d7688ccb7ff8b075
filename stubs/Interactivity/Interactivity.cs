// Stand-in for System.Windows.Interactivity from the Blend SDK (not served here): Behavior<T> and
// the Interaction.Behaviors attached collection that XAML uses to attach a behaviour to an element.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;

namespace System.Windows.Interactivity
{
    public abstract class Behavior
    {
        internal abstract void Attach(DependencyObject dependencyObject);

        internal abstract void Detach();
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        /// <summary>
        /// Attach here only casts and replaces any earlier associated object, and Detach never
        /// checks state; the Blend SDK's Behavior instead throws InvalidOperationException when it
        /// is already attached to another object or the object is not of type T.
        /// </summary>
        internal override void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        internal override void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }
    }

    public sealed class BehaviorCollection : ObservableCollection<Behavior>
    {
        internal DependencyObject Owner { get; set; }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (e.OldItems != null)
            {
                foreach (Behavior behavior in e.OldItems)
                {
                    behavior.Detach();
                }
            }
            if (e.NewItems != null)
            {
                foreach (Behavior behavior in e.NewItems)
                {
                    behavior.Attach(Owner);
                }
            }
        }
    }

    public static class Interaction
    {
        static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection { Owner = obj };
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
