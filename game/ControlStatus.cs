/// <summary>
/// Menu-independent input kinds: game pad, keyboard or touch.
/// </summary>
public enum ControlStatus { GamePad, Keyboard, Touch }
