using FruitGarden;
using PribeZa.UI;

/// <summary>
/// "StartGame" (body: the level number): hides the home screen, shows the gift box page and hands it
/// the level to start.
/// </summary>
public class StartGameCommand : ICommand
{
    public void Execute(IMessage message)
    {
        int level = (int)message.Body;
        AppFacade.Instance.SendMessageCommand("ShowHomePage", false);
        TTUIPage.ShowPage<GiftPage>();
        AppFacade.Instance.SendMessageCommand("READY_START_GAME", new LevelInfo(LevelDataManager.main.GetLevelData(level)));
    }
}
