/*
 * Drives StateEditViewModel through Open, which builds a page for a state and a list of parameter
 * names and activates it before the test reads it. The page edits CurrentState, which is kept
 * apart from the state. Commit writes the page's values back, Cancel leaves the state as it was,
 * and UnSet nulls just the page's parameters in the state. The rate tests trace how a rhythm
 * choice followed by RhythmChanged sets the slider's range, steps and starting rate, and how AV
 * block rhythms tie each rate to a block ratio.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using VS2ThemeEditor.Model;
using Xunit;

namespace VS2ThemeEditor.Tests
{
    public class StateEditViewModelTests
    {
        /// <summary>
        /// Waits for activation so that whatever the page sets up on activating is done before the
        /// caller reads it. StateTests also opens its pages through here.
        /// </summary>
        internal static StateEditViewModel Open(State state, params string[] parameters)
        {
            var page = new StateEditViewModel(state, new List<string>(parameters));
            ((IActivate)page).ActivateAsync().Wait();
            return page;
        }

        public StateEditViewModelTests()
        {
            // xUnit builds a new instance for each test, so every test starts on simulator type 20
            // in the shared FeatureManager. One test then switches to 32 and 30.
            FeatureManager.Instance.SimulatorType = 20;
        }

        [Fact]
        public void CommitCopiesTheEditedValuesIntoTheState()
        {
            var state = new State { BPSystolic = 120, BPDiastolic = 80 };
            var page = Open(state, "BPSystolic", "BPDiastolic");

            page.CurrentState.BPSystolic = 140;
            Assert.Equal(120, state.BPSystolic);
            page.Commit();

            Assert.Equal(140, state.BPSystolic);
            Assert.Equal(80, state.BPDiastolic);

            // With an AV block rhythm the rate text adds the ratio on a second line, here 60 with
            // 4:3. Commit must keep both the rate and the stored ratio.
            var blocked = new State { HR = 60, TheECG = new ECG { Rhythm = "AV2Type1", AVBlockRatio = (int)AVBlockRatios.AVBLOCKRATIO1_4TO3 } };
            var rhythm = Open(blocked, "TheECG", "HR");
            Assert.Equal("60\n(4:3)", rhythm.HRText);
            rhythm.Commit();
            Assert.Equal(60, blocked.HR);
            Assert.Equal((int)AVBlockRatios.AVBLOCKRATIO1_4TO3, blocked.TheECG.AVBlockRatio);
            // A page without TheECG commits the rate alone.
            var sinus = new State { HR = 70, TheECG = new ECG { Rhythm = "Sinus" } };
            Open(sinus, "HR").Commit();
            Assert.Equal(70, sinus.HR);
        }

        [Fact]
        public void CancelLeavesTheStateAndItsEcgAsTheyWere()
        {
            var state = new State { HR = 70, TheECG = new ECG { Rhythm = "Sinus", PEA = false } };
            var page = Open(state, "TheECG", "HR");

            page.CurrentState.TheECG.Rhythm = "VF";
            page.CurrentState.TheECG.PEA = true;
            // Cancel must undo the rhythm, the PEA flag and the rate that RhythmChanged resets for
            // VF.
            page.RhythmChanged();
            page.Cancel();

            Assert.Equal(70, state.HR);
            Assert.Equal("Sinus", state.TheECG.Rhythm);
            Assert.Equal(false, state.TheECG.PEA);
        }

        [Fact]
        public void UnSetClearsOnlyThePagesProperties()
        {
            var state = new State { BPSystolic = 120, BPDiastolic = 80, HR = 70 };
            var page = Open(state, "BPSystolic", "BPDiastolic");

            // Only the two pressures become null; HR is not on the page and keeps 70.
            page.UnSet();

            Assert.Null(state.BPSystolic);
            Assert.Null(state.BPDiastolic);
            Assert.Equal(70, state.HR);
        }

        [Fact]
        public void NewEcgStartsAsSinusWithTheSinusRateRange()
        {
            // A state without an ECG gets a new one on Sinus, with range 20 to 200, large move 10
            // and a starting rate of 80. The rate text carries no ratio, and extrasystoles are
            // allowed.
            var page = Open(new State(), "TheECG", "HR");

            Assert.Equal("Sinus", page.CurrentState.TheECG.Rhythm);
            Assert.Equal(20, page.SliderMin);
            Assert.Equal(200, page.SliderMax);
            Assert.Equal(10, page.SliderLargeMove);
            Assert.Equal(80, page.CurrentState.HR);
            Assert.Equal("80", page.HRText);
            Assert.True(page.ExtrasystolesEnabled);
        }

        [Fact]
        public void AvBlockRhythmShowsTheRatioOfTheChosenRate()
        {
            var page = Open(new State(), "TheECG", "HR");

            page.CurrentState.TheECG.Rhythm = "AV2Type1";
            // AV2Type1 offers only the rates 50, 60 and 65. The page starts on 50 and stores that
            // rate's ratio, 3:2, in AVBlockRatio.
            page.RhythmChanged();
            Assert.Equal(new double[] { 50, 60, 65 }, page.SliderValues);
            Assert.Equal("50\n(3:2)", page.HRText);
            Assert.Equal((int)AVBlockRatios.AVBLOCKRATIO1_3TO2, page.CurrentState.TheECG.AVBlockRatio);

            // Setting HR alone, without RhythmChanged, updates both the text and the ratio: 60
            // gives 4:3.
            page.CurrentState.HR = 60;
            Assert.Equal("60\n(4:3)", page.HRText);
            Assert.Equal((int)AVBlockRatios.AVBLOCKRATIO1_4TO3, page.CurrentState.TheECG.AVBlockRatio);

            // Returning to Sinus clears the ratio to null.
            page.CurrentState.TheECG.Rhythm = "Sinus";
            page.RhythmChanged();
            Assert.Null(page.CurrentState.TheECG.AVBlockRatio);
        }

        [Fact]
        public void SteppedAndFixedRhythmsStartOnTheirRates()
        {
            var page = Open(new State(), "TheECG", "HR");

            // Atrial flutter gets its own range and large move, starts at its minimum of 75 and
            // turns extrasystoles off.
            page.CurrentState.TheECG.Rhythm = "AtrialFlutter";
            page.RhythmChanged();

            Assert.Equal(75, page.SliderMin);
            Assert.Equal(150, page.SliderMax);
            Assert.Equal(26, page.SliderLargeMove);
            Assert.Equal(75, page.CurrentState.HR);
            Assert.False(page.ExtrasystolesEnabled);

            // TDePointes allows a single rate, so the minimum, the maximum and HR are all 180.
            page.CurrentState.TheECG.Rhythm = "TDePointes";
            page.RhythmChanged();
            Assert.Equal(180, page.SliderMin);
            Assert.Equal(180, page.SliderMax);
            Assert.Equal(180, page.CurrentState.HR);
        }

        [Fact]
        public void VfCommitMovesTheSliderValueIntoTheAmplitude()
        {
            var state = new State();
            var page = Open(state, "TheECG", "HR");

            // For VF the slider sets the amplitude rather than the rate. It starts at 10, and
            // Commit moves the slider's 60 into VFAmplitude and writes HR as 0.
            page.CurrentState.TheECG.Rhythm = "VF";
            page.RhythmChanged();
            Assert.True(page.HasAmplitude);
            Assert.Equal(10, page.CurrentState.HR);
            page.CurrentState.HR = 60;
            page.Commit();

            Assert.Equal(60, state.TheECG.VFAmplitude);
            Assert.Equal(0, state.HR);
        }

        [Fact]
        public void HeartRatePageWithoutEcgUsesTheSinusRange()
        {
            var page = Open(new State { HR = 90 }, "HR");

            Assert.Equal(20, page.SliderMin);
            Assert.Equal(200, page.SliderMax);
            Assert.Equal(90, page.CurrentState.HR);
        }

        [Fact]
        public void PagesShowTheOptionsOfTheSimulator()
        {
            // Simulator 32 shows cyanosis and the normal and max tongue edema levels, but not the
            // medium one.
            FeatureManager.Instance.SimulatorType = 32;
            Assert.True(Open(new State(), "SpO2", "Cyanosis").ShowCyanosis);
            var edema = Open(new State(), "TongueEdema");
            Assert.Equal(new[] { true, false, true }, new[] { edema.ShowNormalTongueEdema, edema.ShowMediumTongueEdema, edema.ShowMaxTongueEdema });

            // Simulator 30 hides the weak and strong pulse strengths and gives no peripheral pulse
            // values.
            FeatureManager.Instance.SimulatorType = 30;
            var pulse = Open(new State(), "OverridePulse", "PulseCentral", "PulsePeripheral");
            Assert.False(pulse.ShowWeakPulseStrength);
            Assert.False(pulse.ShowStrongPulseStrength);
            Assert.Null(pulse.PeripheralPulseValues);
        }

        [Fact]
        public void AirwayPageShowsTheStoredValuesInTheirShownForm()
        {
            var state = new State { AirwayObstruction = 3 };
            // Opening converts the stored airway value to its shown form in the state itself as
            // well as in CurrentState. Stored 3 becomes 5, as in the file tests, where stored 0, 3
            // and 6 read back as 4, 5 and 6. Value 5 shows the tongue fallback option and not
            // partial blockage.
            var page = Open(state, "AirwayObstruction");

            Assert.Equal(5, state.AirwayObstruction);
            Assert.Equal(5, page.CurrentState.AirwayObstruction);
            Assert.True(page.ShowTongueFallback);
            Assert.False(page.ShowPartialBlockage);
        }
    }
}
