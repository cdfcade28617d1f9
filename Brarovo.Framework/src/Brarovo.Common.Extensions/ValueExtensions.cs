using System;
using System.Linq;
using Brarovo.Data;

namespace Brarovo.Common.Extensions
{
    public static class ValueExtensions
    {
        /// <summary>True when the value equals one of the candidates.</summary>
        public static bool In<T>(this T value, params T[] candidates)
        {
            return candidates.Contains(value);
        }

        /// <summary>The value, or the type's default (0, Guid.Empty...) when there is none.</summary>
        public static T GetValueOrFakeDefault<T>(this T? value) where T : struct
        {
            return value.GetValueOrDefault();
        }

        /// <summary>
        /// Rounds to a multiple of precision: to the nearest (halves away from zero), up or down.
        /// </summary>
        public static decimal Round(this decimal value, RoundMode mode, decimal precision)
        {
            if (precision <= 0)
                throw new ArgumentOutOfRangeException("precision");
            var steps = value / precision;
            switch (mode)
            {
                case RoundMode.UP:
                    steps = Math.Ceiling(steps);
                    break;
                case RoundMode.DOWN:
                    steps = Math.Floor(steps);
                    break;
                default:
                    steps = Math.Round(steps, MidpointRounding.AwayFromZero);
                    break;
            }
            return steps * precision;
        }
    }
}
