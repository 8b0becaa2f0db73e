/*
 * Read-only attack, death and revival figures that a hero exposes.
 */
using System;

namespace Dorlezo.Heros
{
    public interface IHero
    {
        int ReviveCost { get; }
        bool ReadyToAttack { get; }
        TimeSpan DeathTimer { get; }
        bool ReviveReady { get; }
    }
}
