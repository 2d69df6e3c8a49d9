/*
 * A singleton of inspector-set store and social data: app IDs, bundle names, no-ads in-app product
 * IDs, store links and leaderboard IDs for the App Store and Google Play, the same values for test
 * builds, and social-network pages. The FoldoutGroup attributes only sort the fields into
 * collapsible inspector sections, and the InfoBox text labels them. Each string keeps its default,
 * such as "EMPTY" or "BUNDLE_NAME", until it is set in the inspector.
 */
using Sirenix.OdinInspector;

namespace QuadaNex
{
    public class CommonData : MonoSingleton<CommonData>
    {
        /// <summary>
        /// The other-app IDs and URLs are separate arrays per store, and nothing here links their
        /// lengths or order.
        /// </summary>
        [FoldoutGroup("Данные для аппстора")]
        [InfoBox("ИД приложений в аппсторе")]
        public string[] OTHER_APP_APPLE_ID;
        [FoldoutGroup("Данные для аппстора")]
        [InfoBox("Ссылки на приложения в аппсторе")]
        public string[] OTHER_APP_APPLE_URL;

        [FoldoutGroup("Данные для Гуглстора")]
        [InfoBox("ИД приложений в гуглплее")]
        public string[] OTHER_APP_GOOGLE_ID;
        [FoldoutGroup("Данные для Гуглстора")]
        [InfoBox("Ссылки на приложения в гуглплее")]
        public string[] OTHER_APP_GOOGLE_URL;

        /// <summary>
        /// These fields use the same foldout name as the App Store arrays above, so the inspector
        /// shows them in one section even though the Google Play fields sit between them in the
        /// source.
        /// </summary>
        [FoldoutGroup("Данные для аппстора")]
        [InfoBox("Бандл нейм")]
        public string BUNDLE_IDENTIFIER_APPLE = "BUNDLE_NAME";
        [FoldoutGroup("Данные для аппстора")]
        [InfoBox("ИД приложения в аппсторе")]
        public string APPLE_ID = "EMPTY";
        [FoldoutGroup("Данные для аппстора")]
        [InfoBox("ИД инапа в аппсторе")]
        public string IAP_NO_ADS_PRODUCT_ID_APPLE = "EMPTY";
        [FoldoutGroup("Данные для аппстора")]
        [InfoBox("Ссылка в аппсторе")]
        public string APPLE_STORE = "EMPTY_URL";
        [FoldoutGroup("Данные для аппстора")]
        [InfoBox("лидерборд в аппсторе")]
        public string APPSTORE_LEADERBOARD = "EMPTY";

        /// <summary>
        /// These fields join the Google Play foldout that the other-app arrays opened above.
        /// </summary>
        [FoldoutGroup("Данные для Гуглстора")]
        [InfoBox("Бандл нейм для гугла")]
        public string BUNDLE_IDENTIFIER_GOOGLE = "BUNDLE_NAME";
        [FoldoutGroup("Данные для Гуглстора")]
        [InfoBox("ИД приложения в гуглплее")]
        public string GOOGLEPLAY_ID = "EMPTY";
        [FoldoutGroup("Данные для Гуглстора")]
        [InfoBox("ИД инапа в гуглплее")]
        public string IAP_NO_ADS_PRODUCT_ID_GOOGLE = "EMPTY";
        [FoldoutGroup("Данные для Гуглстора")]
        [InfoBox("Ссылка в гуглплее")]
        public string GOOGLE_PLAY = "EMPTY_URL";
        [FoldoutGroup("Данные для Гуглстора")]
        [InfoBox("Лидерборд в гуглплее")]
        public string GOOPLEPLAY_LEADERBOARD = "EMPRY";

        /// <summary>
        /// PUBLISHER_FB and PUBLISHER_FB_ID carry the same InfoBox label, as do the two
        /// DEVELOPER_FB fields, so only the field names tell each pair apart in the inspector.
        /// </summary>
        [FoldoutGroup("Данные для социальных сетей")]
        [InfoBox("Издатель в фейсбуке")]
        public string PUBLISHER_FB = "EMPTY_URL";
        [FoldoutGroup("Данные для социальных сетей")]
        [InfoBox("Издатель в фейсбуке")]
        public string PUBLISHER_FB_ID = "EMPTY_URL";
        [FoldoutGroup("Данные для социальных сетей")]
        [InfoBox("Издатель в твиттере")]
        public string PUBLISHER_TW = "EMPTY_URL";
        [FoldoutGroup("Данные для социальных сетей")]
        [InfoBox("Разработчик в фейсбуке")]
        public string DEVELOPER_FB = "EMPTY_URL";
        [FoldoutGroup("Данные для социальных сетей")]
        [InfoBox("Разработчик в фейсбуке")]
        public string DEVELOPER_FB_ID = "EMPTY_URL";
        [FoldoutGroup("Данные для социальных сетей")]
        [InfoBox("Разработчик в твиттере")]
        public string DEVELOPER_TW = "EMPTY_URL";
        [FoldoutGroup("Данные для социальных сетей")]
        [InfoBox("Издатель в инстаграме")]
        public string PUBLISHER_INST = "EMPTY_URL";

        /// <summary>
        /// The test-build fields repeat the App Store bundle, product, app and leaderboard entries
        /// with a _TEST suffix under their own foldout.
        /// </summary>
        [FoldoutGroup("данные для сборки тестового билда в аппстор")]
        [InfoBox("Бандл нейм")]
        public string BUNDLE_IDENTIFIER_TEST = "BUNDLE_NAME";
        [FoldoutGroup("данные для сборки тестового билда в аппстор")]
        [InfoBox("ИД инапа в аппсторе")]
        public string IAP_NO_ADS_PRODUCT_ID_TEST = "EMPTY";
        [FoldoutGroup("данные для сборки тестового билда в аппстор")]
        [InfoBox("ИД приложения в аппсторе")]
        public string APPLE_ID_TEST = "EMPTY";
        [FoldoutGroup("данные для сборки тестового билда в аппстор")]
        [InfoBox("лидерборд в аппсторе")]
        public string APPSTORE_LEADERBOARD_TEST = "EMPTY";

        /// <summary>
        /// The Google Play test fields follow the same _TEST pattern as the App Store test block
        /// above.
        /// </summary>
        [FoldoutGroup("данные для сборки тестового билда в гуглплей")]
        [InfoBox("Бандл нейм")]
        public string BUNDLE_IDENTIFIER_GOOGLE_TEST = "BUNDLE_NAME";
        [FoldoutGroup("данные для сборки тестового билда в гуглплей")]
        [InfoBox("ИД инапа в гуглплее")]
        public string IAP_NO_ADS_PRODUCT_ID_GOOGLE_TEST = "EMPTY";
        [FoldoutGroup("данные для сборки тестового билда в гуглплей")]
        [InfoBox("ИД приложения в гуглплее")]
        public string GOOGLEPLAY_ID_TEST = "EMPTY";
        [FoldoutGroup("данные для сборки тестового билда в гуглплей")]
        [InfoBox("Лидерборд в гуглплее")]
        public string GOOPLEPLAY_LEADERBOARD_TEST = "EMPRY";
    }
}
