/// <summary>
/// The state of play, shared by the scripts of the GamePlay scene.
/// </summary>
public class GameManager
{
    public enum STATE
    {
        STATE_WAITING_SHOOT,
        STATE_MOVE_APTER_SHOOT,
        STATE_AUTO_ADD_BALL_TO_CENTER,
        STATE_WATING_LOSE_WIN,
        STATE_LOSE_WIN
    }

    public static GameManager.STATE m_state;
}
