/*
 * Holds the two saved flags of one hero attribute. Default returns a new locked, living state on
 * each read.
 */
namespace Dorlezo.Heros {
    public class HeroAttributeState {
        public static HeroAttributeState Default {
            get { return new HeroAttributeState {
                    Unlocked = false,
                    Dead = false,
                }; }
        }

        public HeroAttributeState() {
        }

        public bool Unlocked {get;set;}
        public bool Dead {get;set;}
    }
}
