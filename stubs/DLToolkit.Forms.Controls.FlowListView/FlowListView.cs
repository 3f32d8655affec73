// Stand-in for the DLToolkit.Forms.Controls.FlowListView package (not served here): a list that
// shows its items FlowColumnCount to a row, each through FlowColumnTemplate, and raises
// FlowItemTapped with the item that was tapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).OnFlowItemsSourceChanged((IList)o, (IList)n));
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
            propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());
        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        public FlowListView() : base(ListViewCachingStrategy.RetainElement)
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public IList FlowItemsSource
        {
            get => (IList)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        public void FlowScrollTo(int index, ScrollToPosition position, bool animated)
        {
            IList rows = ItemsSource as IList;
            int row = index / Math.Max(1, FlowColumnCount);
            if (rows != null && row < rows.Count)
                ScrollTo(rows[row], position, animated);
        }

        void OnFlowItemsSourceChanged(IList oldItems, IList newItems)
        {
            if (oldItems is INotifyCollectionChanged oldChanges)
                oldChanges.CollectionChanged -= OnFlowItemsChanged;
            if (newItems is INotifyCollectionChanged newChanges)
                newChanges.CollectionChanged += OnFlowItemsChanged;
            BuildRows();
        }

        void OnFlowItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildRows();

        void BuildRows()
        {
            IList items = FlowItemsSource;
            int columns = Math.Max(1, FlowColumnCount);
            ItemsSource = items == null ? null : items.Cast<object>()
                .Select((item, i) => new { item, row = i / columns })
                .GroupBy(x => x.row, x => x.item)
                .Select(g => g.ToList())
                .ToList();
        }

        internal View CreateColumn(object item)
        {
            DataTemplate template = FlowColumnTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : FlowColumnTemplate;
            object content = template?.CreateContent();
            View view = content as View ?? (content as ViewCell)?.View ?? new ContentView();
            view.BindingContext = item;
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item));
            view.GestureRecognizers.Add(tap);
            return view;
        }

        class FlowRowCell : ViewCell
        {
            readonly FlowListView list;

            public FlowRowCell(FlowListView list)
            {
                this.list = list;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                Grid row = new Grid { ColumnSpacing = 0 };
                for (int i = 0; i < list.FlowColumnCount; i++)
                    row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                if (BindingContext is List<object> items)
                {
                    for (int i = 0; i < items.Count; i++)
                        row.Children.Add(list.CreateColumn(items[i]), i, 0);
                }
                View = row;
            }
        }
    }
}
