/*
 * The weapons' data: WeaponFormat is a weapon's record in GlobalData.Weapons.
 */
namespace ItemsCreator
{
    public class WeaponManager
    {
        public class WeaponFormat
        {
            public string ID;
            public string Name;
            public string AName;
            public string Sprite;
            public string WD;
            public string AD;
        }
    }
}
