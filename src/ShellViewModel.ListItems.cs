/*
 * Adds and removes entries in the current theme's lists (waiting states, event groups, events and
 * favorite events) and keeps the related toolbar guards current. Deleting asks for confirmation,
 * removes the item from the list box's bound collection and keeps a valid selection. The
 * add-event, add-group and add-favorite guards all mirror CanAddState. Adding or deleting states
 * re-raises CanSelectSimulator and ShouldShowSimulatorCue, so the UI re-reads those flags.
 */
using Caliburn.Micro;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using VS2ThemeEditor.Model;
using Expression = System.Linq.Expressions.Expression;

namespace VS2ThemeEditor
{
    public partial class ShellViewModel : Screen
    {
        public void TryDelete(dynamic item, DependencyObject currentObject)
        {
            MessageBoxResult result = MessageBox.Show("Are you sure you want to delete \"" + item.Name + "\"?",
                "Delete element",
                MessageBoxButton.OKCancel);
            if (MessageBoxResult.OK == result)
            {
                //Track selection
                if (currentObject != null)
                {
                    var listBox = currentObject as ListBox;
                    // The index is read before removal, because removing the item changes the list
                    // box's selection.
                    int selection = listBox.SelectedIndex;
                    dynamic itemsSource = listBox.ItemsSource;
                    // The removal goes through the bound collection, so the list box refreshes
                    // from its ItemsSource.
                    itemsSource.Remove(item);
                    if (listBox.Items.Count > 0)
                    {
                        // Clamps the old index to the new end. Example: deleting the third of
                        // three items (index 2) leaves 2 items, so index 1 is selected.
                        listBox.SelectedIndex = Math.Min(selection, listBox.Items.Count - 1);
                    }
                }
                NotifyOfPropertyChange(() => CanSelectSimulator);
                NotifyOfPropertyChange(() => ShouldShowSimulatorCue);
            }
        }


        public bool CanSelectSimulator => CurrentTheme != null;

        /// <summary>
        /// The setter re-raises the guards derived from this flag, so bound buttons re-evaluate
        /// together.
        /// </summary>
        public bool CanAddState
        {
            get => _canAddState;
            set
            {
                _canAddState = value;
                NotifyOfPropertyChange(() => CanAddState);
                NotifyOfPropertyChange(() => CanAddEventGroup);
                NotifyOfPropertyChange(() => CanAddEvent);
                NotifyOfPropertyChange(() => CanAddFavorite);
                NotifyOfPropertyChange(() => CanSelectSimulator);
                NotifyOfPropertyChange(() => ShouldShowSimulatorCue);
            }
        }

        /// <summary>
        /// Returns new name for collection element, numbered in parentheses one above the highest existing number
        /// Example: State name (1) => State name (2)
        /// If only the plain name exists appends (1): State name => State name (1)
        /// </summary>
        public string IncreaseCountOnName(dynamic collection, string name)
        {
            // Text before "(" is cut one character early, which drops the space before the
            // parenthesis: "State name (1)" becomes "State name".
            string trimmedName;
            if (name.Contains("("))
                trimmedName = name.Substring(0, name.IndexOf("(") - 1);
            else
                trimmedName = name;

            // Stays at -1 when no item starts with the base name. The name is then returned
            // unnumbered, for example on an empty collection.
            int highestCount = -1;
            foreach (dynamic item in collection)
            {
                // Any name starting with the base counts as a match, including longer names that
                // share the prefix.
                if (item.Name.StartsWith(trimmedName))
                {
                    //Compare only parts INSIDE parenthesis
                    int braceIndex = item.Name.IndexOf("(");
                    int endBraceIndex = item.Name.IndexOf(")");

                    if (endBraceIndex > 0 && endBraceIndex > braceIndex)
                    {
                        string number = item.Name.Substring(braceIndex + 1, endBraceIndex - braceIndex - 1);
                        if (int.TryParse(number, out int count))
                            highestCount = Math.Max(highestCount, count);
                    }
                    else
                    {
                        // An unnumbered match counts as 0. Example: only "State name" exists, so
                        // the result is "State name (1)". With "State name (1)" present, the
                        // result is "State name (2)".
                        highestCount = Math.Max(highestCount, 0);
                    }
                }
            }
            if (highestCount >= 0)
                trimmedName = trimmedName + " (" + (++highestCount).ToString() + ")";

            return trimmedName;

        }

        public void AddState()
        {
            var newName = IncreaseCountOnName(CurrentTheme.WaitingStates, "State name");
            var newState = new State() { Name = newName };
            // The first state added to an empty list is marked AllNormal.
            if (CurrentTheme.WaitingStates.Count == 0)
            {
                newState.AllNormal = true;
            }
            CurrentTheme.WaitingStates.Add(newState);
            // The new state becomes active, so it is selected right after creation.
            CurrentTheme.ActiveWaitingState = newState;
            NotifyOfPropertyChange(() => CanSelectSimulator);
            NotifyOfPropertyChange(() => ShouldShowSimulatorCue);
        }

        public bool CanAddEventGroup => CanAddState;

        public void AddEventGroup()
        {
            var newGroup = new EventGroup() { Name = "Category name" };
            CurrentTheme.EventGroups.Add(newGroup);
            CurrentTheme.ActiveEventGroup = newGroup;
        }

        public bool CanAddEvent => CanAddState;

        public void AddEvent()
        {
            // Creates and activates a group when none is active, so the following Events.Add has a
            // target.
            if (CurrentTheme.ActiveEventGroup == null)
            {
                AddEventGroup();
            }
            var newEvent = new Model.Event() { Name = "Event name" };
            CurrentTheme.ActiveEventGroup.Events.Add(newEvent);
        }

        public bool CanAddFavorite => CanAddState;

        public void AddFavorite()
        {
            if (CurrentTheme != null)
            {
                var newEvent = new Model.Event() { Name = "Event name" };
                CurrentTheme.FavoriteEvents.Events.Add(newEvent);
            }
        }
    }
}
