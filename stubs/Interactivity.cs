// Stand-in for System.Windows.Interactivity, which no package registry serves: behaviors and
// triggers attached from XAML through Interaction.Behaviors and Interaction.Triggers.
using System.Collections.ObjectModel;

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        void Attach(DependencyObject dependencyObject);

        void Detach();
    }

    public abstract class AttachedObject<T> : IAttachedObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        /// <summary>
        /// Attaching again just replaces the object, and a wrong type throws InvalidCastException.
        /// System.Windows.Interactivity throws InvalidOperationException in both cases.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    public abstract class Behavior<T> : AttachedObject<T> where T : DependencyObject
    {
    }

    /// <summary>
    /// There is no Actions collection here, so a trigger runs nothing unless its subclass does. The
    /// library's TriggerBase holds and invokes trigger actions.
    /// </summary>
    public abstract class TriggerBase<T> : AttachedObject<T> where T : DependencyObject
    {
    }

    /// <summary>
    /// Attaches each item added to it to its owner, and detaches each item removed.
    /// </summary>
    public class AttachedCollection : Collection<IAttachedObject>
    {
        private readonly DependencyObject owner;

        public AttachedCollection(DependencyObject owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, IAttachedObject item)
        {
            base.InsertItem(index, item);
            item.Attach(owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }
    }

    /// <summary>
    /// XAML fills the collections that the getters create on first use.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsStore =
            DependencyProperty.RegisterAttached("BehaviorsStore", typeof(AttachedCollection), typeof(Interaction));

        private static readonly DependencyProperty TriggersStore =
            DependencyProperty.RegisterAttached("TriggersStore", typeof(AttachedCollection), typeof(Interaction));

        public static AttachedCollection GetBehaviors(DependencyObject obj)
        {
            return Get(obj, BehaviorsStore);
        }

        public static AttachedCollection GetTriggers(DependencyObject obj)
        {
            return Get(obj, TriggersStore);
        }

        private static AttachedCollection Get(DependencyObject obj, DependencyProperty store)
        {
            var collection = (AttachedCollection)obj.GetValue(store);
            if (collection == null)
            {
                collection = new AttachedCollection(obj);
                obj.SetValue(store, collection);
            }
            return collection;
        }
    }
}
