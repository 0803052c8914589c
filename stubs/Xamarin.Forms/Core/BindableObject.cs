// Stand-in for Xamarin.Forms (no registry serves it here): bindable objects, elements, names, resources and styles.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public sealed class BindableProperty
    {
        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public Type DeclaringType { get; private set; }
        public object DefaultValue { get; private set; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null)
        {
            return new BindableProperty { PropertyName = propertyName, ReturnType = returnType, DeclaringType = declaringType, DefaultValue = defaultValue };
        }
    }

    public class Binding
    {
        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; set; }

        /// <summary>
        /// Reads one public property named by Path through reflection, so a dotted path or "."
        /// yields null here, where Xamarin.Forms follows dotted paths and binds "." to the source
        /// itself.
        /// </summary>
        internal object Read(object source) => source?.GetType().GetProperty(Path)?.GetValue(source);
    }

    public class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<string, Binding> bindings = new Dictionary<string, Binding>();
        object bindingContext;
        internal bool HasOwnBindingContext;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            get { return bindingContext; }
            set
            {
                HasOwnBindingContext = true;
                SetInheritedBindingContext(value);
            }
        }

        internal void SetInheritedBindingContext(object value)
        {
            bindingContext = value;
            foreach (var b in bindings)
                XamlLoader.SetProperty(this, b.Key, b.Value.Read(value));
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged()
        {
        }

        /// <summary>
        /// The bound value is pushed only here and when the binding context changes; unlike
        /// Xamarin.Forms, a PropertyChanged raised by the source does not update the target.
        /// </summary>
        public void SetBinding(string propertyName, Binding binding)
        {
            bindings[propertyName] = binding;
            if (bindingContext != null)
                XamlLoader.SetProperty(this, propertyName, binding.Read(bindingContext));
        }

        public object GetValue(BindableProperty property)
        {
            return values.TryGetValue(property.PropertyName, out var v) ? v : property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (Equals(GetValue(property), value))
                return;
            values[property.PropertyName] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property.PropertyName));
        }

        internal void SetAttached(string key, object value)
        {
            values[key] = value;
        }
    }

    public class Element : BindableObject
    {
        Element parent;
        internal Dictionary<string, object> NameScope;

        public string StyleId { get; set; }

        public Element Parent
        {
            get { return parent; }
            set
            {
                parent = value;
                if (value != null && !HasOwnBindingContext && value.BindingContext != null)
                    SetInheritedBindingContext(value.BindingContext);
            }
        }

        public virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        public IEnumerable<Element> Descendants()
        {
            foreach (var child in LogicalChildren.Where(c => c != null))
            {
                yield return child;
                foreach (var d in child.Descendants())
                    yield return d;
            }
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in LogicalChildren.Where(c => c != null && !c.HasOwnBindingContext))
                child.SetInheritedBindingContext(BindingContext);
        }

        internal virtual void OnRendered()
        {
        }

        internal T Adopt<T>(T child) where T : Element
        {
            if (child != null)
                child.Parent = this;
            return child;
        }

        internal void RegisterName(string name, object scopedElement)
        {
            if (NameScope == null)
                NameScope = new Dictionary<string, object>();
            NameScope[name] = scopedElement;
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e.NameScope != null && e.NameScope.TryGetValue(name, out var found))
                    return (T)found;
            }
            return default;
        }
    }

    public class ElementCollection<T> : Collection<T> where T : Element
    {
        readonly Element owner;

        public ElementCollection(Element owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, owner.Adopt(item));
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class ResourceDictionary : Dictionary<string, object>
    {
    }

    public class Setter
    {
        /// <summary>
        /// A property name here, which Style.Apply passes to XamlLoader.SetProperty; in
        /// Xamarin.Forms a setter takes a BindableProperty.
        /// </summary>
        public string Property { get; set; }
        public object Value { get; set; }
    }

    [ContentProperty("Setters")]
    public class Style
    {
        public Style()
        {
        }

        public Style(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void Apply(object target)
        {
            foreach (var s in Setters)
                XamlLoader.SetProperty(target, s.Property, s.Value);
        }
    }
}
