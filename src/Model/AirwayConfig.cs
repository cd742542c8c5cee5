/*
 * Five flags saying which airway obstruction options apply, filled per simulator type by
 * FeatureManager.
 */
namespace VS2ThemeEditor.Model
{
    public struct AirwayConfig
    {
        public bool Blockage { get; set; }
        public bool PartialBlockage { get; set; }
        public bool AirwayOpen { get; set; }
        public bool AirwayClosed { get; set; }
        public bool TongueFallback { get; set; }
    }
}
