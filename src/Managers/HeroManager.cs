using System;
using System.Collections.Generic;
using System.Linq;
using Dorlezo.Code.Data;
using Dorlezo.Heros;

namespace Dorlezo.Managers
{
    /// <summary>
    /// Creates the heroes and sets them going: attacks, deaths, revivals and prestige.
    /// </summary>
    public class HeroManager
    {
        public HeroManager(IEnumerable<IHeroDefinition> definitions)
        {
            Heroes = definitions.Select(d => new Hero(d, new HeroState(d.Attributes.Length))).ToList();
        }

        public List<Hero> Heroes { get; private set; }

        /// <summary>
        /// Revives the heroes whose time has run out, then lets each ready hero strike the enemy,
        /// or miss when the enemy has no health left.
        /// </summary>
        public void update(float delta_time)
        {
            foreach (var hero in Heroes)
            {
                if (hero.ReviveReady)
                    hero.revive();

                hero.update(delta_time);

                if (!hero.ReadyToAttack)
                    continue;

                if (EnemyManager.Health.Value > 0)
                {
                    hero.Strike();
                    hero.Attack();
                }
                else
                {
                    hero.MissAttack();
                }
            }
        }

        public void killHero(Hero hero, TimeSpan duration)
        {
            hero.die(duration);
        }

        public void prestige()
        {
            foreach (var hero in Heroes)
                hero.Prestige();
        }
    }
}
