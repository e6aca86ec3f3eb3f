/*
 * String constants naming the animation event kinds, such as hit, move, combos, effect and sound.
 */
namespace Assets.Game.Scripts.GameLogic {
    public class RoleAnimationEvent {
        public const string HIT = "hit";
        public const string MOVE = "move";
        public const string COMBOS = "combos";
        public const string EFFECT = "effect";
        public const string SOUND = "sound";
    }
}
