namespace InputSystem
{
    /// <summary>
    /// Actions a player can perform, in the order InputReceiver loops over them.
    /// </summary>
    public enum InputAction { Right, Left, Up, Down, Jump, Shoot, Interact }
}
