// Stand-in for DLToolkit's FlowListView: a list showing FlowItemsSource in rows of FlowColumnCount columns, each column
// made from FlowColumnTemplate.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView),
                propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).OnFlowItemsSourceChanged(oldValue, newValue));

        private int _flowColumnCount = 1;

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public static void Init()
        {
        }

        public IList FlowItemsSource
        {
            get => (IList)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        /// <summary>
        /// A plain property here, so it cannot be bound the way DLToolkit's bindable
        /// FlowColumnCount can; each set regroups the rows.
        /// </summary>
        public int FlowColumnCount
        {
            get => _flowColumnCount;
            set
            {
                _flowColumnCount = value;
                BuildRows();
            }
        }

        /// <summary>
        /// A plain property here, unlike DLToolkit's bindable one, and setting it does not rebuild
        /// rows already shown.
        /// </summary>
        public DataTemplate FlowColumnTemplate { get; set; }

        private void OnFlowItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= OnFlowItemsChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += OnFlowItemsChanged;
            }
            BuildRows();
        }

        private void OnFlowItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildRows();
        }

        private void BuildRows()
        {
            var rows = new List<List<object>>();
            if (FlowItemsSource != null)
            {
                foreach (var item in FlowItemsSource)
                {
                    if (rows.Count == 0 || rows[rows.Count - 1].Count == _flowColumnCount)
                    {
                        rows.Add(new List<object>());
                    }
                    rows[rows.Count - 1].Add(item);
                }
            }
            ItemsSource = rows;
        }

        private class FlowRowCell : ViewCell
        {
            private readonly FlowListView _list;
            private readonly Grid _grid = new Grid { ColumnSpacing = 0 };

            public FlowRowCell(FlowListView list)
            {
                _list = list;
                View = _grid;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                _grid.Children.Clear();
                _grid.ColumnDefinitions.Clear();
                for (var i = 0; i < _list.FlowColumnCount; i++)
                {
                    _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }
                if (!(BindingContext is List<object> row) || _list.FlowColumnTemplate == null)
                {
                    return;
                }
                for (var i = 0; i < row.Count; i++)
                {
                    var view = (View)_list.FlowColumnTemplate.CreateContent();
                    view.BindingContext = row[i];
                    Grid.SetColumn(view, i);
                    _grid.Children.Add(view);
                }
            }
        }
    }
}
