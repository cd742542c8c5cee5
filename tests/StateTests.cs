/*
 * Checks the couplings inside State: blood pressures that keep systolic at or above diastolic, and
 * linked core and peripheral temperatures with an upper cap. It also covers airway values that set
 * TongueFallback and are rebuilt from it, and blink rate 8 standing for EyeSeizure. Each test
 * first sets the shared FeatureManager to simulator type 20.
 */
using VS2ThemeEditor.Model;
using Xunit;

namespace VS2ThemeEditor.Tests
{
    public class StateTests
    {
        public StateTests()
        {
            FeatureManager.Instance.SimulatorType = 20;
        }

        [Fact]
        public void SystolicAndDiastolicKeepTheirOrder()
        {
            var state = new State { BPSystolic = 120, BPDiastolic = 80 };
            // 93 matches the mean arterial pressure (2 × 80 + 120) / 3 = 93.3, taken as a whole
            // number.
            Assert.Equal(93, state.CalculatedMAP);

            // Lowering systolic to 70 pulls diastolic down with it; raising diastolic to 130 then
            // lifts systolic.
            state.BPSystolic = 70;
            Assert.Equal(70, state.BPDiastolic);

            state.BPDiastolic = 130;
            Assert.Equal(130, state.BPSystolic);
        }

        [Fact]
        public void LinkedTemperaturesMoveTogether()
        {
            var state = new State { Temperature = 370 };

            // Linking sets TPeri 11 below the core value, so 370 gives 359. A change on either
            // side keeps that gap: 380 gives 369, and TPeri 349 gives 360.
            state.TempLinked = true;
            Assert.Equal(359, state.TPeri);

            state.Temperature = 380;
            Assert.Equal(369, state.TPeri);

            state.TPeri = 349;
            Assert.Equal(360, state.Temperature);

            // 999 is capped at 450.
            state.Temperature = 999;
            Assert.Equal(450, state.Temperature);

            // Unlinked on the Temp page, the committed temperatures stay as edited.
            var page = StateEditViewModelTests.Open(state, "Temperature", "TPeri", "TempLinked");
            // TempLinked is cleared first, so the new TPeri does not move Temperature, which keeps
            // 450.
            page.CurrentState.TempLinked = false;
            page.CurrentState.TPeri = 340;
            page.Commit();
            Assert.Equal(new int?[] { 450, 340 }, new[] { state.Temperature, state.TPeri });
            Assert.Equal(false, state.TempLinked);
        }

        [Fact]
        public void AirwayValuesSetAndKeepTongueFallback()
        {
            var state = new State { AirwayObstruction = 6 };
            // Value 6 sets TongueFallback true and 4 sets it false.
            Assert.Equal(true, state.TongueFallback);

            state.AirwayObstruction = 4;
            Assert.Equal(false, state.TongueFallback);

            var theme = new Theme();
            // The conversion runs over the theme's waiting states, so the state is added first.
            // With the flag false, the 0 becomes 4; once the flag is set true, the same state
            // gives 6.
            theme.WaitingStates.Add(state);
            state.AirwayObstruction = 0;
            theme.convertTongueFallbackToShowing();
            Assert.Equal(4, state.AirwayObstruction);

            state.TongueFallback = true;
            theme.convertTongueFallbackToShowing();
            Assert.Equal(6, state.AirwayObstruction);
        }

        [Fact]
        public void BlinkRateEightIsTheEyeSeizure()
        {
            // Blink rate 8 reads as EyeSeizure true and another rate as null rather than false.
            // Setting EyeSeizure true writes 8.
            var state = new State { EyesBlinkRate = 8 };
            Assert.Equal(true, state.EyeSeizure);

            state.EyesBlinkRate = 3;
            Assert.Null(state.EyeSeizure);

            state.EyeSeizure = true;
            Assert.Equal(8, state.EyesBlinkRate);
        }
    }
}
