namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// How a rhythm sets its rate: a range, one fixed rate, an amplitude, steps or AV-block ratios.
    /// </summary>
    public enum HeartRateTypes
    {
        RATE_VARIABLE,
        RATE_FIXED,
        RATE_AMPLITUDE,
        RATE_STEPS,
        RATE_RATIOS
    }

    /// <summary>
    /// Stored as ECG.AVBlockRatio; numbered from 1, so 0 means no ratio.
    /// </summary>
    public enum AVBlockRatios
    {
        AVBLOCKRATIO1_3TO2 = 1,
        AVBLOCKRATIO1_4TO3,
        AVBLOCKRATIO1_5TO4,
        AVBLOCKRATIO2_2TO1,
        AVBLOCKRATIO2_4TO3_3TO2,
        AVBLOCKRATIO2_4TO3
    }

    public enum TongueEdemaValues
    {
        Normal,
        Medium,
        Max
    }

    /// <summary>
    /// The features that FeatureManager.IsMainFeatureAvailable answers for.
    /// </summary>
    public enum MainFeatures
    {
        Rhythm,
        HR,
        SpO2,
        RR,
        BP,
        Temp,
        TransitionTime,
        AllNormal,
        Pacing,
        AirwayObstruction,
        BowelSound,
        ChestRise,
        BreathingPattern,
        ExhaleCO2,
        Cyanosis,
        HeartSound,
        LungSound,
        LungSoundExtra,
        LungSoundPresets,
        Korotkoff,
        MuscleTone,
        PulmonaryResistance,
        Pulse,
        VocalSound,
        TongueEdema,
        StomachDistension,
        OpeningBreathsCount,
        LungCompliance,
        Seizure,
        Compressor,
        SilencePulses,
        TongueFallback,
        CyanosisThreshold,
        Pneumothorax,
        Eyes,
        CapillaryRefill,
        Fontanelle,
        EnlargedLiver,
        DifficultAirway
    }
}
