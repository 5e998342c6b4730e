// Stand-in for Tizen.NUI.BaseComponents, which no registry serves: views are plain objects in a
// tree. SetBinding applies a property of the view's BindingContext, which children inherit, and
// applies it again when the context raises PropertyChanged for it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Tizen.NUI.Binding;

namespace Tizen.NUI.BaseComponents
{
    public class View
    {
        private readonly List<View> mChildren = new List<View>();
        private readonly List<(BindableProperty Property, string Path)> mBindings = new List<(BindableProperty, string)>();
        private object mBindingContext;
        private INotifyPropertyChanged mSource;

        public View Parent { get; private set; }
        public virtual IReadOnlyList<View> Children => mChildren;
        public int WidthSpecification { get; set; }
        public int HeightSpecification { get; set; }
        public LinearLayout Layout { get; set; }

        /// <summary>
        /// What the host prints for this view itself.
        /// </summary>
        internal virtual string Token => null;

        public object BindingContext
        {
            get => mBindingContext ?? Parent?.BindingContext;
            set
            {
                mBindingContext = value;
                ApplyBindings();
            }
        }

        public static implicit operator bool(View view)
        {
            return view is not null;
        }

        public void Add(View child)
        {
            child.Parent = this;
            mChildren.Add(child);
            child.ApplyBindings();
        }

        public void Remove(View child)
        {
            mChildren.Remove(child);
            child.Parent = null;
        }

        public void SetBinding(BindableProperty property, string path)
        {
            mBindings.Add((property, path));
            ApplyBindings();
        }

        private void ApplyBindings()
        {
            var context = BindingContext;
            if (mBindings.Count > 0 && mSource != context)
            {
                if (mSource != null)
                {
                    mSource.PropertyChanged -= SourcePropertyChanged;
                }
                mSource = context as INotifyPropertyChanged;
                if (mSource != null)
                {
                    mSource.PropertyChanged += SourcePropertyChanged;
                }
            }
            foreach (var binding in mBindings)
            {
                Apply(binding.Property, binding.Path, context);
            }
            foreach (var child in mChildren)
            {
                child.ApplyBindings();
            }
        }

        private void SourcePropertyChanged(object obj, PropertyChangedEventArgs ev)
        {
            foreach (var binding in mBindings)
            {
                if (binding.Path == ev.PropertyName)
                {
                    Apply(binding.Property, binding.Path, obj);
                }
            }
        }

        private void Apply(BindableProperty property, string path, object context)
        {
            if (context != null)
            {
                property.Set(this, context.GetType().GetProperty(path)?.GetValue(context));
            }
        }
    }

    public class TextLabel : View
    {
        public static readonly BindableProperty TextProperty = new BindableProperty((view, value) => ((TextLabel)view).Text = (string)value);

        public string Text { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }

        internal override string Token => Text;
    }

    public class Selector<T>
    {
        public T Normal { get; set; }
        public T Focused { get; set; }
        public T Pressed { get; set; }
        public T Disabled { get; set; }
    }

    public class ImageViewStyle
    {
        public Selector<Color> Color { get; set; }
    }

    public class ImageView : View
    {
        public static readonly BindableProperty ResourceUrlProperty = new BindableProperty((view, value) => ((ImageView)view).ResourceUrl = (string)value);

        /// <summary>
        /// The style is ignored in this stub, unlike NUI, which applies it to the new view.
        /// </summary>
        public ImageView(ImageViewStyle style)
        {
        }

        public string ResourceUrl { get; set; }

        /// <summary>
        /// The image's file name, marked when no such file exists.
        /// </summary>
        internal override string Token => ResourceUrl == null ? null
            : "<" + Path.GetFileName(ResourceUrl) + (File.Exists(ResourceUrl) ? ">" : " missing>");
    }
}
