/*
 * Exercises the shell view model's editing commands on a theme made by TestSupport.ShellWith,
 * which sets the simulator type and calls SimulatorTypeChanged first. The tests check how added
 * states, events and categories are named and which one becomes active. They check that editing a
 * cloned category leaves its source and the source's listeners untouched. They also check how the
 * Can flags, the simulator cue and the vocal sound list follow the simulator type, the active
 * state and the theme's sounds, and that the menus open one at a time.
 */
using System.IO;
using System.Linq;
using VS2ThemeEditor.Model;
using Xunit;

namespace VS2ThemeEditor.Tests
{
    public class ShellViewModelTests
    {
        [Fact]
        public void AddStateNumbersTheNameAndOnlyTheFirstIsAllNormal()
        {
            // With simulator type 20, the first AddState keeps the plain name and the second gets
            // (1), numbered against the names already present.
            var shell = TestSupport.ShellWith(20);

            shell.AddState();
            shell.AddState();

            var states = shell.CurrentTheme.WaitingStates;
            Assert.Equal(new[] { "State name", "State name (1)" }, states.Select(s => s.Name));
            Assert.Equal(new bool?[] { true, null }, states.Select(s => s.AllNormal));
            Assert.Same(states[1], shell.CurrentTheme.ActiveWaitingState);
            // A name that already ends in (1) gets the next number, (2), rather than a second
            // suffix.
            Assert.Equal("State name (2)", shell.IncreaseCountOnName(states, "State name (1)"));
        }

        [Fact]
        public void AddEventCreatesACategoryWhenNoneIsActive()
        {
            var shell = TestSupport.ShellWith(20);

            // No category is active at first, so the first AddEvent creates one and the second
            // adds to it. AddEventGroup then adds a second category and makes it active. Event
            // names are not numbered.
            shell.AddEvent();
            shell.AddEvent();
            shell.AddEventGroup();

            Assert.Equal(2, shell.CurrentTheme.EventGroups.Count);
            Assert.Equal(new[] { "Event name", "Event name" }, shell.CurrentTheme.EventGroups[0].Events.Select(e => e.Name));
            Assert.Same(shell.CurrentTheme.EventGroups[1], shell.CurrentTheme.ActiveEventGroup);
        }

        [Fact]
        public void DuplicateIsIndependentOfItsSourceAndHasNoSubscribers()
        {
            var shell = TestSupport.ShellWith(20);
            shell.AddEvent();
            var group = shell.CurrentTheme.ActiveEventGroup;
            var raised = 0;
            group.PropertyChanged += (s, e) => raised++;

            // The handler counts notifications on the source. Renaming the clone, editing its
            // event and adding to its list must raise none there, and the source must keep its
            // single event.
            var copy = group.Clone();
            copy.Name = shell.IncreaseCountOnName(shell.CurrentTheme.EventGroups, copy.Name);
            copy.Events[0].Name = "Gave oxygen";
            copy.Events.Add(new Event());

            Assert.Equal("Category name (1)", copy.Name);
            Assert.Equal(0, raised);
            Assert.Equal("Event name", group.Events.Single().Name);
        }

        [Fact]
        public void SimulatorTypeChangedSetsTheFeaturesAndAllowsAdding()
        {
            var shell = TestSupport.ShellWith(0);
            Assert.False(shell.CanAddState);
            Assert.True(shell.ShouldShowSimulatorCue);

            shell.CurrentTheme.SimulatorType = 100;
            // The new type takes effect once SimulatorTypeChanged runs: it reaches FeatureManager,
            // adding is allowed and the cue is hidden.
            shell.SimulatorTypeChanged();

            Assert.Equal(100, FeatureManager.Instance.SimulatorType);
            Assert.True(shell.CanAddState);
            Assert.True(shell.CanAddFavorite);
            Assert.False(shell.ShouldShowSimulatorCue);
        }

        [Fact]
        public void ActiveStateChangedAllowsEditingOnlyWithAnActiveState()
        {
            var shell = TestSupport.ShellWith(20);
            shell.ActiveStateChanged();
            Assert.False(shell.CanEditState);

            shell.AddState();
            shell.ActiveStateChanged();

            Assert.True(shell.CanEditState);
        }

        [Fact]
        public void VocalSoundsAreTheThemesSoundsOnceItHasAny()
        {
            var shell = TestSupport.ShellWith(20);
            Assert.Equal(FeatureManager.Instance.VocalSounds, shell.AvailableVocalSounds);

            // Once the theme holds a sound, only that sound's name is offered, with no change call
            // made in between.
            shell.CurrentTheme.Sounds.Add(new Sound { Name = "cough", FileName = "cough.raw", Stream = new MemoryStream() });

            Assert.Equal(new[] { "cough" }, shell.AvailableVocalSounds);
        }

        [Fact]
        public void MenusOpenOneAtATime()
        {
            var shell = new ShellViewModel();

            shell.HeartMenuOpen = true;
            shell.LungMenuOpen = true;

            Assert.False(shell.HeartMenuOpen);
            Assert.True(shell.LungMenuOpen);
            shell.MiscMenuOpen = true;
            Assert.False(shell.LungMenuOpen);
        }
    }
}
