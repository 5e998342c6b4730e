// Stand-in for Tizen.NUI.Components, which no registry serves: a tap raises a button's Clicked, and
// a switch's tap flips IsSelected and raises SelectedChanged; a CollectionView makes one header view
// per group and one item view per item from its templates, anew when its source changes; the
// Navigator keeps the stack of pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.NUI.Components
{
    public enum ItemSelectionMode
    {
        Single,
    }

    public class ClickedEventArgs : EventArgs
    {
    }

    public class SelectedChangedEventArgs : EventArgs
    {
        internal SelectedChangedEventArgs(bool isSelected)
        {
            IsSelected = isSelected;
        }

        public bool IsSelected { get; }
    }

    public class Button : View
    {
        public Button()
        {
            Add(TextLabel);
        }

        protected TextLabel TextLabel { get; } = new TextLabel();

        public string Text
        {
            get => TextLabel.Text;
            set => TextLabel.Text = value;
        }

        public bool IsSelectable { get; set; }
        public bool IsSelected { get; set; }

        public event EventHandler<ClickedEventArgs> Clicked;
        public event EventHandler<SelectedChangedEventArgs> SelectedChanged;

        internal void Tap()
        {
            if (IsSelectable)
            {
                IsSelected = !IsSelected;
                SelectedChanged?.Invoke(this, new SelectedChangedEventArgs(IsSelected));
            }
            Clicked?.Invoke(this, new ClickedEventArgs());
        }
    }

    public class Switch : Button
    {
        public Switch()
        {
            IsSelectable = true;
        }

        internal override string Token => IsSelected ? "on" : "off";
    }

    public class DefaultLinearItem : Button
    {
        private View mIcon;

        public DefaultLinearItem()
        {
            Add(SubLabel);
        }

        public TextLabel Label => TextLabel;
        public TextLabel SubLabel { get; } = new TextLabel();

        public View Icon
        {
            get => mIcon;
            set => Add(mIcon = value);
        }

        public View Extra
        {
            set => Add(value);
        }
    }

    public class DefaultTitleItem : View
    {
        public DefaultTitleItem()
        {
            Add(Label);
        }

        public TextLabel Label { get; } = new TextLabel();
    }

    public class ScrollableBase : View
    {
        public enum Direction
        {
            Vertical,
        }

        public Direction ScrollingDirection { get; set; }
    }

    public class LinearLayouter
    {
    }

    public class CollectionView : ScrollableBase
    {
        private IEnumerable mItemsSource;
        private bool mChanged;

        /// <summary>
        /// Write-only in this stub; NUI's ItemsSource can also be read back.
        /// </summary>
        public IEnumerable ItemsSource
        {
            set
            {
                mItemsSource = value;
                Watch(value);
                mChanged = true;
            }
        }

        public LinearLayouter ItemsLayouter { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate GroupHeaderTemplate { get; set; }
        public bool IsGrouped { get; set; }
        /// <summary>
        /// Stored but never used here: no selection is tracked and nothing is raised, whereas NUI's
        /// CollectionView keeps the selected item and raises SelectionChanged.
        /// </summary>
        public ItemSelectionMode SelectionMode { get; set; }

        public override IReadOnlyList<View> Children
        {
            get
            {
                if (mChanged)
                {
                    mChanged = false;
                    Rebuild();
                }
                return base.Children;
            }
        }

        private void Rebuild()
        {
            while (base.Children.Count > 0)
            {
                Remove(base.Children[0]);
            }
            foreach (var item in mItemsSource)
            {
                if (IsGrouped)
                {
                    Watch(item);
                    AddView(GroupHeaderTemplate, item);
                    foreach (var groupItem in (IEnumerable)item)
                    {
                        AddView(ItemTemplate, groupItem);
                    }
                }
                else
                {
                    AddView(ItemTemplate, item);
                }
            }
        }

        private void AddView(DataTemplate template, object item)
        {
            var view = (View)template.CreateContent();
            view.BindingContext = item;
            Add(view);
        }

        private void Watch(object source)
        {
            if (source is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged -= SourceCollectionChanged;
                collection.CollectionChanged += SourceCollectionChanged;
            }
        }

        private void SourceCollectionChanged(object obj, NotifyCollectionChangedEventArgs ev)
        {
            mChanged = true;
        }
    }

    public class AppBar : View
    {
        public string Title { get; set; }

        internal override string Token => Title;
    }

    public class ContentPage : View
    {
        /// <summary>
        /// Write-only here, and each set adds another child; NUI's ContentPage replaces the earlier
        /// AppBar or Content instead.
        /// </summary>
        public AppBar AppBar
        {
            set => Add(value);
        }

        public View Content
        {
            set => Add(value);
        }
    }

    public class Navigator
    {
        private readonly Stack<ContentPage> mPages = new Stack<ContentPage>();

        public int PageCount => mPages.Count;

        public void Push(ContentPage page)
        {
            mPages.Push(page);
        }

        public void Pop()
        {
            mPages.Pop();
        }

        public ContentPage Peek()
        {
            return mPages.Peek();
        }
    }
}
