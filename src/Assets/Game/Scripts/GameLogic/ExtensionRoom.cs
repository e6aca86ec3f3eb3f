/*
 * Extension methods that store the room's IsMakeUpComputerProp flag under the key "muc" in Photon
 * room custom properties. Reading returns false when the key is missing, and writing sends a
 * one-entry Hashtable holding only that key.
 */
using ExitGames.Client.Photon;

namespace Assets.Game.Scripts.GameLogic
{
    public static class ExtensionRoom
    {
        public const string IsMakeUpComputerProp = "muc";

        public static bool GetIsMakeUpComputerProp(this Room room)
        {
            object v;
            if (room.CustomProperties.TryGetValue(IsMakeUpComputerProp, out v))
            {
                return (bool)v;
            }
            return false;
        }

        public static void SetIsMakeUpComputerProp(this Room room, bool isMakeUpComputer)
        {
            var hash = new Hashtable();
            hash[IsMakeUpComputerProp] = isMakeUpComputer;
            room.SetCustomProperties(hash);
        }
    }
}
