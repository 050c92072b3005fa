/*
 * Handler types for events carrying a completed level's message or an InfoPopup.
 */
namespace WelsaLia.Engine
{
    public delegate void LevelCompletedEventHandler(object sender, string message);

    public delegate void InfoPopupEventHandler(object sender, InfoPopup popup);
}
