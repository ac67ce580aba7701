public enum UIScreenType
{
    First,
    Menu,
    Tutorial,
    Skins,
    StartOffer,
    Game,
    // The revive screen that follows every death.
    Dead,
    Congrats,
    Screenshot
}
