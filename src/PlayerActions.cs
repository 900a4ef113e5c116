using InControl;

/// <summary>
/// One local player's input, read by PlayerControllerTopDown. The defaults are keyboard and mouse:
/// WASD or the arrows move, the left button shoots, the right button or Q changes weapon, Space
/// dashes, R restarts after death, keypad plus and minus zoom by 1 and the keys 1 and 4 by 0.5.
/// PlayerControllerTopDown adds the left stick to the four move actions; TargetMove, the stick
/// aim, has no keyboard binding because with keyboard and mouse the crosshair follows the mouse.
/// </summary>
public class PlayerActions : PlayerActionSet
{
    public PlayerAction Up;
    public PlayerAction Down;
    public PlayerAction Left;
    public PlayerAction Right;
    public PlayerTwoAxisAction Move;
    public PlayerTwoAxisAction TargetMove;
    public PlayerAction Shoot;
    public PlayerAction ChangeWeapon;
    public PlayerAction Dash;
    public PlayerAction RestartGame;
    public PlayerAction ZoomIn;
    public PlayerAction ZoomOut;
    public PlayerAction Zoom1;
    public PlayerAction Zoom4;

    public PlayerActions()
    {
        Up = CreatePlayerAction("Move Up");
        Down = CreatePlayerAction("Move Down");
        Left = CreatePlayerAction("Move Left");
        Right = CreatePlayerAction("Move Right");
        Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
        TargetMove = CreateTwoAxisPlayerAction(CreatePlayerAction("Aim Left"), CreatePlayerAction("Aim Right"), CreatePlayerAction("Aim Down"), CreatePlayerAction("Aim Up"));
        Shoot = CreatePlayerAction("Shoot");
        ChangeWeapon = CreatePlayerAction("Change Weapon");
        Dash = CreatePlayerAction("Dash");
        RestartGame = CreatePlayerAction("Restart Game");
        ZoomIn = CreatePlayerAction("Zoom In");
        ZoomOut = CreatePlayerAction("Zoom Out");
        Zoom1 = CreatePlayerAction("Zoom 1");
        Zoom4 = CreatePlayerAction("Zoom 4");

        Up.AddDefaultBinding(Key.W);
        Up.AddDefaultBinding(Key.UpArrow);
        Down.AddDefaultBinding(Key.S);
        Down.AddDefaultBinding(Key.DownArrow);
        Left.AddDefaultBinding(Key.A);
        Left.AddDefaultBinding(Key.LeftArrow);
        Right.AddDefaultBinding(Key.D);
        Right.AddDefaultBinding(Key.RightArrow);
        Shoot.AddDefaultBinding(Mouse.LeftButton);
        ChangeWeapon.AddDefaultBinding(Mouse.RightButton);
        ChangeWeapon.AddDefaultBinding(Key.Q);
        Dash.AddDefaultBinding(Key.Space);
        RestartGame.AddDefaultBinding(Key.R);
        ZoomIn.AddDefaultBinding(Key.KeypadPlus);
        ZoomOut.AddDefaultBinding(Key.KeypadMinus);
        Zoom1.AddDefaultBinding(Key.Alpha1);
        Zoom4.AddDefaultBinding(Key.Alpha4);
    }
}
