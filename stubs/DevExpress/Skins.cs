// Stand-in for DevExpress: written for this project; holds only the members HOAutoUpdate2_PG
// calls. It draws no skins: the calls keep what they are given.

using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using DevExpress.Skins.Info;

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        /// <summary>
        /// The stand-in holds no bonus skins, so there is nothing to register.
        /// </summary>
        public static void Register()
        {
        }
    }
}

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public static Font DefaultFont { get; set; }
    }
}

namespace DevExpress.Skins
{
    public class SkinManager
    {
        private static readonly SkinManager _default = new SkinManager();
        private readonly List<SkinBlobXmlCreator> _skins = new List<SkinBlobXmlCreator>();

        public static SkinManager Default
        {
            get { return _default; }
        }

        public void RegisterSkin(SkinBlobXmlCreator creator)
        {
            _skins.Add(creator);
        }

        /// <summary>
        /// Forms keep their plain Windows look; there is nothing to switch on.
        /// </summary>
        public static void EnableFormSkins()
        {
        }

        /// <summary>
        /// MDI forms keep their plain Windows look; there is nothing to switch on.
        /// </summary>
        public static void EnableMdiFormSkins()
        {
        }
    }
}

namespace DevExpress.Skins.Info
{
    /// <summary>
    /// Names a skin whose data would sit in the given assembly's resources under the given prefix.
    /// </summary>
    public class SkinBlobXmlCreator
    {
        private readonly string _skinName;
        private readonly string _skinPrefix;
        private readonly Assembly _skinAssembly;
        private readonly object _data;

        public SkinBlobXmlCreator(string skinName, string skinPrefix, Assembly skinAssembly, object data)
        {
            _skinName = skinName;
            _skinPrefix = skinPrefix;
            _skinAssembly = skinAssembly;
            _data = data;
        }
    }
}

namespace DevExpress.XtraBars.Docking2010.Customization
{
    public static class AsyncAdornerBootStrapper
    {
        private static readonly List<SkinBlobXmlCreator> _lookAndFeels = new List<SkinBlobXmlCreator>();

        public static void RegisterLookAndFeel(string skinName, string skinPrefix, Assembly skinAssembly)
        {
            _lookAndFeels.Add(new SkinBlobXmlCreator(skinName, skinPrefix, skinAssembly, null));
        }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        private static readonly UserLookAndFeel _default = new UserLookAndFeel();
        private string _skinName;

        public static UserLookAndFeel Default
        {
            get { return _default; }
        }

        public void SetSkinStyle(string skinName)
        {
            _skinName = skinName;
        }
    }
}
