/*
 * Holds three values of independent types that are set together in the constructor and, having
 * private setters, cannot be changed from outside afterwards.
 */
namespace Brarovo.Framework.Common
{
    /// <summary>
    /// Three values kept together.
    /// </summary>
    public class Triplet<TFirst, TSecond, TThird>
    {
        public Triplet(TFirst first, TSecond second, TThird third)
        {
            First = first;
            Second = second;
            Third = third;
        }

        public TFirst First { get; private set; }
        public TSecond Second { get; private set; }
        public TThird Third { get; private set; }
    }
}
