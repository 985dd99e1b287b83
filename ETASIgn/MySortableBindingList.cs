/*
 * Lets a bound grid sort this list by any property: ApplySortCore reorders the items in place and
 * stores the property and direction that the Core getters report back, while RemoveSortCore clears
 * that state.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ETASIgn
{
    /// <summary>
    /// A BindingList that a bound DataGridView can sort by any column (property).
    /// </summary>
    public class MySortableBindingList<T> : BindingList<T>
    {
        private bool isSorted;
        private ListSortDirection sortDirection;
        private PropertyDescriptor sortProperty;

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return isSorted; } }
        protected override ListSortDirection SortDirectionCore { get { return sortDirection; } }
        protected override PropertyDescriptor SortPropertyCore { get { return sortProperty; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            List<T> items = (List<T>)Items;
            // Negates every comparison for descending, e.g. comparing 5 with 3 gives 1, so -1 puts
            // 5 first.
            int sign = direction == ListSortDirection.Ascending ? 1 : -1;
            items.Sort((a, b) => sign * Comparer.Default.Compare(prop.GetValue(a), prop.GetValue(b)));
            sortProperty = prop;
            sortDirection = direction;
            isSorted = true;
            // Reset makes bound controls reread every row, since the items moved without per-item
            // events.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // The items keep their sorted order.
            isSorted = false;
            sortProperty = null;
        }
    }
}
