/*
 * Shows one view per item of ItemsSource in a Grid, filling each row left to right with
 * NoOfColumns cells before starting the next. A change to any of the three properties, or a change
 * event from a source that implements INotifyCollectionChanged, leads to Fill, which removes all
 * children and builds them again from the template.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using Xamarin.Forms;

namespace VelbeTo.CustomControls
{
    /// <summary>
    /// A grid that shows each item of ItemsSource through ItemTemplate, NoOfColumns to a row, and
    /// follows the source's changes.
    /// </summary>
    public class RepeaterView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null,
            propertyChanged: (b, o, n) => ((RepeaterView)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        /// <summary>
        /// Typed as object with the string "1" as default, so it takes either a number or text;
        /// Fill converts it.
        /// </summary>
        public static readonly BindableProperty NoOfColumnsProperty = BindableProperty.Create(nameof(NoOfColumns), typeof(object), typeof(RepeaterView), "1",
            propertyChanged: (b, o, n) => ((RepeaterView)b).Fill());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null,
            propertyChanged: (b, o, n) => ((RepeaterView)b).Fill());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object NoOfColumns
        {
            get => GetValue(NoOfColumnsProperty);
            set => SetValue(NoOfColumnsProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        void OnItemsSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
        {
            if (oldItems != null)
                oldItems.CollectionChanged -= OnItemsChanged;
            if (newItems != null)
                newItems.CollectionChanged += OnItemsChanged;
            Fill();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Fill();

        void Fill()
        {
            // Clearing first means a null source or template leaves the grid empty rather than
            // showing the previous items.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            // Converts with the invariant culture and raises the result to at least 1, so a zero
            // or negative count still gives one column and the modulo below never divides by zero.
            int columns = Math.Max(1, Convert.ToInt32(NoOfColumns, CultureInfo.InvariantCulture));
            int index = 0;
            foreach (object item in ItemsSource)
            {
                object content = ItemTemplate.CreateContent();
                // The template may produce a View directly or a ViewCell, whose View is then used.
                View view = content as View ?? (content as ViewCell)?.View;
                view.BindingContext = item;
                // Column is index mod columns and row is index div columns: with 3 columns, item 4
                // goes to column 1 of row 1.
                Children.Add(view, index % columns, index / columns);
                index++;
            }
        }
    }
}
