/*
 * Drives the app's screen flow. Each button handler sets GameController.GameState, plays the
 * matching GUIAnimator tween group, and calls the rune, description or ads singleton for that
 * screen. Start caches those singletons and plays the "Run" group, so the handlers and Update
 * depend on Start having run. Update maps the Escape key to the back action of the current state.
 * The language handlers keep the language sprite, I2 Localization and the saved setting in step.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace QuadaNex
{
    public class GUIController : MonoSingleton<GUIController>
    {
        [FoldoutGroup("Общие настройки", 0), LabelText("Объекты спрятаные при локализации"), SuffixLabel("_hidenGameObjects", Overlay = true)]
        [SerializeField]
        private GameObject[] _hidenGameObjects;

        [FoldoutGroup("Общие настройки", 0), LabelText("Спрайт локализации"), SuffixLabel("_langeageSprite", Overlay = true)]
        [SerializeField]
        private UISprite _langeageSprite;

        [FoldoutGroup("Общие настройки", 0), LabelText("Твинскейл локализации"), SuffixLabel("_languageTweenScale", Overlay = true)]
        [SerializeField]
        private TweenScale _languageTweenScale;
        

        private GameController _gameController;
        private GUIAnimator _guiAnimator;
        private FastRunes _fastRunes;
        private AdsController _adsController;
        private DescriptionRunes _descriptionRunes;
        private SomeRunes _someRunes;

        private void Start()
        {
            _gameController = GameController.Instance;
            _guiAnimator = GUIAnimator.Instance;
            _fastRunes = FastRunes.Instance;
            _adsController = AdsController.Instance;
            _descriptionRunes = DescriptionRunes.Instance;
            _someRunes = SomeRunes.Instance;
            _guiAnimator.PlayTweenersGroup("Run");
        }

        private void Update()
        {
            // Escape works as a back key: rune screens close to where they came from, the spread
            // and description screens return to the menu, a spread result is hidden, the how-to
            // screen closes, and the menu quits the app; any other state ignores the key.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                switch (_gameController.GameState)
                {
                    case EGameState.FastRune:
                    case EGameState.DescriptionRune:
                        OnCloseFastRuneButton();
                        break;
                    case EGameState.ManyRunes:
                    case EGameState.Description:
                        OnMenuButton();
                        break;
                    case EGameState.ManyRunesResult:
                        _someRunes.HideResult();
                        break;
                    case EGameState.Howto:
                        OnCloseHowtoButton();
                        break;
                    case EGameState.Menu:
                        Application.Quit();
                        break;
                }
            }
        }

        /// <summary>
        /// Only "English" and "Russian" change the sprite; any other name leaves the current sprite
        /// as it is.
        /// </summary>
        public void UpdateLanguage(string language)
        {
            switch (language)
            {
                case "English":
                    _langeageSprite.spriteName = "language_en";
                    break;
                case "Russian":
                    _langeageSprite.spriteName = "language_ru";
                    break;
            }
        }

        public void OnOpenFastRuneButton()
        {
            _gameController.GameState = EGameState.FastRune;
            _adsController.ShowBanner();
            _fastRunes.GetFastRune();
            _guiAnimator.PlayTweenersGroup("FastRuneOpen");
        }

        public void OnCloseFastRuneButton()
        {
            // Returns to the screen the rune was opened from: the menu for a quick rune, the
            // description list when it was opened from a description.
            if (_gameController.GameState == EGameState.FastRune)
            {
                _gameController.GameState = EGameState.Menu;
            }
            else if (_gameController.GameState == EGameState.DescriptionRune)
            {
                _gameController.GameState = EGameState.Description;
                _descriptionRunes.HideDescription();
            }
            _guiAnimator.PlayTweenersGroup("FastRuneClose");
            
        }

        /// <summary>
        /// Differs from OnThreeRunesButton only in the rune count passed to OpenSomeRunes.
        /// </summary>
        public void OnTwoRunesButton()
        {
            _gameController.GameState = EGameState.ManyRunes;
            _guiAnimator.PlayTweenersGroup("RunesOpen");
            _adsController.ShowBanner();
            _someRunes.OpenSomeRunes(2);
        }

        public void OnThreeRunesButton()
        {
            _gameController.GameState = EGameState.ManyRunes;
            _guiAnimator.PlayTweenersGroup("RunesOpen");
            _adsController.ShowBanner();
            _someRunes.OpenSomeRunes(3);
        }

        public void OnRunesDescriptionsButton()
        {
            _gameController.GameState = EGameState.Description;
            _guiAnimator.PlayTweenersGroup("DescriptionsOpen");
            _descriptionRunes.OpenDescription();
        }

        /// <summary>
        /// Also the back target for the spread and description screens; ShowBanner requests a
        /// banner again if none has loaded.
        /// </summary>
        public void OnMenuButton()
        {
            _gameController.GameState = EGameState.Menu;
            _guiAnimator.PlayTweenersGroup("Menu");
            _adsController.ShowBanner();
        }

        public void OnOpenHowtoButton()
        {
            _gameController.GameState = EGameState.Howto;
            _guiAnimator.PlayTweenersGroup("HowtoOpen");
        }

        public void OnCloseHowtoButton()
        {
            _gameController.GameState = EGameState.Menu;
            _guiAnimator.PlayTweenersGroup("HowtoClose");
        }

        public void OnLanguageSwitch()
        {
            // The clicked button's GameObject name is used as the language name, so each language
            // button must be named exactly as the I2 language it selects.
            string lang = UIButton.current.name;
            // Saved under "Language" so that GameController.Start restores it on the next launch.
            SavingData.SetData("Language", lang);
            I2.Loc.LocalizationManager.CurrentLanguage = lang;
            // Copies the clicked button's normal sprite into the language indicator, so the
            // indicator matches without going through UpdateLanguage.
            _langeageSprite.spriteName = UIButton.current.normalSprite;
            // Toggles the language scale tween, playing it in the opposite direction from the
            // previous time.
            _languageTweenScale.Toggle();
        }

    }
}
