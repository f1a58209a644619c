/*
 * Behavior that forwards every SearchBar text change to that bar's SearchCommand, passing the new
 * text, so the command runs while the user types.
 */
using Xamarin.Forms;

namespace Fenroza.Behaviors
{
    public class SearchTextChangedBehavior: Behavior<SearchBar>
    {
        protected override void OnAttachedTo(SearchBar bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += Bindable_TextChanged;
        }

        protected override void OnDetachingFrom(SearchBar bindable)
        {
            base.OnDetachingFrom(bindable);
            // Unsubscribing on detach stops the bar from calling this behavior after it is
            // removed.
            bindable.TextChanged -= Bindable_TextChanged;
        }
        private void Bindable_TextChanged(object sender, TextChangedEventArgs e)
        {            
            var searchBar = (SearchBar)sender;
            // A bar with no SearchCommand bound skips the call.
            searchBar.SearchCommand?.Execute(e.NewTextValue);
        }
    }
}
