/*
 * Extension methods that store a player's selected role ID in Photon custom properties under the
 * key "srid". Reading returns -1 when the key is absent, and writing sends a one-entry Hashtable
 * holding only that key.
 */
using ExitGames.Client.Photon;

namespace Assets.Game.Scripts.GameLogic
{
    public static class ExtensionPhotonPlayer
    {
        public const string SelectRoleIDProp = "srid";

        public static int GetSelectRoleID(this PhotonPlayer photonPlayer)
        {
            object v;
            if (photonPlayer.CustomProperties.TryGetValue(SelectRoleIDProp, out v))
            {
                return (int)v;
            }
            return -1;
        }

        public static void SetSelectRoleID(this PhotonPlayer photonPlayer, int id)
        {
            var hash = new Hashtable();
            hash[SelectRoleIDProp] = id;
            photonPlayer.SetCustomProperties(hash);
        }
    }
}
