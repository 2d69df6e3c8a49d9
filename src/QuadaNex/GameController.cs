/*
 * Boots the app. Init caps the frame rate, prepares the encrypted save layer, seeds default
 * settings when no saved version exists, and reads the haptic flag. Start then restores the saved
 * language and pushes it to GUIController. The static flags are read by other components;
 * ButtonHaptic, for example, checks _hapticIsEnabled before vibrating.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace QuadaNex
{
    public class GameController : MonoSingleton<GameController>
    {
        /// <summary>
        /// Set at the end of Start, once the language has been applied.
        /// </summary>
        public static bool _gameIsRun;
        public static bool _hapticIsEnabled;

        [InfoBox("Сборка с тестовыми данными (хейзапа, геймцентра, инапов)", InfoMessageType.Warning)]
        public bool _testBuild;

        [FoldoutGroup("Настройка безопасности сохранений", 0), InfoBox("Главный ключ шифрования", InfoMessageType.None)]
        [SerializeField]
        private string _playerPrefsPrivatKey;
        [FoldoutGroup("Настройка безопасности сохранений", 0), InfoBox("Список ключей шифрования", InfoMessageType.None)]
        [SerializeField]
        private string[] _playerPrefsKeys;

        [InfoBox("Текущая версия игры", InfoMessageType.None)]
        [SerializeField]
        private int _currentVersion = 1;



        /// <summary>
        /// Written by GUIController's button handlers and read by its Escape handling; Init starts
        /// it at Menu.
        /// </summary>
        public EGameState GameState { get; set; }

        #region Initialize
        public override void Init()
        {
            base.Init();

            Application.targetFrameRate = 60;
            // Must run before the haptic read below, so that a first run sees the seeded value 1
            // rather than the fallback 0.
            CheckSaveData();
            _hapticIsEnabled = SavingData.GetIntData("HapticEnable", 0) == 1;


            GameState = EGameState.Menu;
        }

        private void Start()
        {
            // Falls back to I2's current language when nothing has been saved.
            var language = SavingData.GetStringData("Language", I2.Loc.LocalizationManager.CurrentLanguage);
            I2.Loc.LocalizationManager.CurrentLanguage = language;
            GUIController.Instance.UpdateLanguage(language);
            _gameIsRun = true;

            Invoke("PostInitialize", 1.0f);
        }

        private void PostInitialize()
        {
            
        }

        #endregion

        #region Save

        private void CheckSaveData()
        {
            // The key and key list are set before any EncryptedPlayerPrefs read, because the
            // HasKey check below already goes through the encrypted layer.
            EncryptedPlayerPrefs.SetPrivatKey = _playerPrefsPrivatKey;

            //инициализация защищеного слоя
            EncryptedPlayerPrefs.keys = new string[_playerPrefsKeys.Length];
            for (int i = 0; i < _playerPrefsKeys.Length; i++)
            {
                EncryptedPlayerPrefs.keys[i] = _playerPrefsKeys[i];
            }

            //проверка отсутствия сохранений
            if (EncryptedPlayerPrefs.HasKey("GameVersion"))
            {
                //проверка обновления данных
                if (_currentVersion > EncryptedPlayerPrefs.GetInt("GameVersion"))
                {
                    // The stored version is only ever raised here, never lowered.
                    EncryptedPlayerPrefs.SetInt("GameVersion", _currentVersion);
                }
            }
            else
            {
                // No stored GameVersion is treated as a first run, and every setting is seeded
                // with its default.
                SavingData.SetData("CounterSteps", 4321);
                SavingData.SetData("GameVersion", _currentVersion);
                SavingData.SetData("FirstRun", 1);
                SavingData.SetData("SoundEnable", 1);
                SavingData.SetData("MusicEnable", 1);
                SavingData.SetData("HapticEnable", 1);
            }
        }

        /// <summary>
        /// Appends ",0" totalSkins-1 times: totalSkins 3 with openSkins "1" gives "1,0,0", and a
        /// totalSkins of 1 or less returns openSkins unchanged.
        /// </summary>
        private string generateEmptySkinsList(int totalSkins, string openSkins)
        {
            for (int i = 1; i < totalSkins; i++)
            {
                openSkins = string.Format("{0},0", openSkins);
            }
            return openSkins;
        }

   

        #endregion
    }
}
