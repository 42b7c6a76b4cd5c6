public enum TraktorInstrumentType
{
    None,
    Harvester,
    JCB,
    Mixer,
    PricepContainer,
    Scythe,
    TentPricep,
    TukMaker,
    WaterPricep
}
