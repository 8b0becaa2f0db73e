/*
 * Mutable holder pairing a Lexer with a return flag and two int state fields.
 */
namespace Dorlezo.Util.LitJson
{
    internal class FsmContext
    {
        public bool Return;
        public int NextState;
        public Lexer L;
        public int StateStack;
    }
}
