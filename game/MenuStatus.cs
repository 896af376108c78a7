/// <summary>
/// Menu states: pressa, main, slot screens, options, credits, confirmations, loading.
/// </summary>
public enum MenuStatus { pressa, main, play, copy, erase, options, credits, confirmCopy, confirmErase, confirmOptions, confirmExit, loading }
