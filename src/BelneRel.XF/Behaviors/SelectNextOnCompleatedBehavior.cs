/*
 * Moves focus to the next Entry on the same page when the attached Entry completes, subscribing on
 * attach and unsubscribing on detach.
 */
using BelneRel.XF.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BelneRel.XF.Behaviors
{
    public class SelectNextOnCompleatedBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.Completed += Entry_Completed;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.Completed -= Entry_Completed;
            base.OnDetachingFrom(bindable);
        }

        private static IEnumerable<Entry> Entries(Element element) => element.LogicalChildren.SelectMany(Entries).Prepend(element as Entry);

        private void Entry_Completed(object sender, EventArgs e)
        {
            // The tree is walked with each element before its children, so entries come in page
            // order. Non-entry elements yield nulls, which are dropped. The last entry has no
            // successor, so focus does not move.
            var entries = Entries(((Element)sender).GetAncestor<Page>()).Where(x => x != null).ToList();
            entries.ElementAtOrDefault(entries.IndexOf((Entry)sender) + 1)?.Focus();
        }
    }
}
