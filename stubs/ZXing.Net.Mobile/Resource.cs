// Stand-in for ZXing.Net.Mobile's Resource class (the ids of its scanner layouts). On a device the app's
// Resource.UpdateIdValues copies its resource ids into these fields; nothing else reads them here.
namespace ZXing.Mobile
{
    public partial class Resource
    {
        public partial class Id
        {
            public static int contentFrame;
        }

        public partial class Layout
        {
            public static int zxingscanneractivitylayout;
            public static int zxingscannerfragmentlayout;
        }
    }
}
