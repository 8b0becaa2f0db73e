namespace Dorlezo.Util.LitJson
{
    /// <summary>
    /// Held by FsmContext, which calls none of its members; nothing in the project reads JSON.
    /// </summary>
    internal class Lexer
    {
    }
}
