/*
 * Runs a two- or three-rune draw on a field of 25 clickable runes, then shows a result panel.
 * GenerateField builds the field once at Start. OpenSomeRunes and RepeatDivination reset the
 * per-draw arrays, counter and tweens, then open selection. Each click goes to SelectRune, which
 * picks an unused rune number and hands off to SelectRuneCoroutine. That coroutine closes input,
 * advances the counter, and either prompts for the next pick or calls ShowResult once the
 * requested count is reached. The _availableSelectionRunes flag is the shared gate that keeps
 * clicks out while tweens and waits run.
 */
using I2.Loc;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using UnityEngine;

namespace QuadaNex
{
    public class SomeRunes: MonoSingleton<SomeRunes>
    {
        [FoldoutGroup("Гадание двух и трёх рун")]
        [LabelText("Префаб руны")]
        [SuffixLabel("_runeClone", Overlay = true)]
        [SerializeField]
        private Transform _runeClone;

        [FoldoutGroup("Гадание двух и трёх рун")]
        [LabelText("Парент рун")]
        [SuffixLabel("_runesParent", Overlay = true)]
        [SerializeField]
        private Transform _runesParent;

        [FoldoutGroup("Гадание двух и трёх рун")]
        [LabelText("Лейбл подсказка")]
        [SuffixLabel("_helpLabel", Overlay = true)]
        [SerializeField]
        private UILabel _helpLabel;
        /// <summary>
        /// Taken in Start from the help label's parent; fades the hint out after each pick and back
        /// in for the next prompt.
        /// </summary>
        private TweenAlpha _helpTweenAlpha;

        [FoldoutGroup("Гадание двух и трёх рун")]
        [LabelText("Твинальфа кнопки повтора")]
        [SuffixLabel("_repeatButtonTweenAlpha", Overlay = true)]
        [SerializeField]
        private TweenAlpha _repeatButtonTweenAlpha;

        [FoldoutGroup("Гадание двух и трёх рун")]
        [LabelText("Спрайты теней")]
        [SerializeField]
        private UISprite[] _shadowRunes;

        [FoldoutGroup("Гадание двух и трёх рун")]
        [LabelText("Лейблы разделителей")]
        [SerializeField]
        private UILabel[] _chapters;

        #region First Rune Result
        [FoldoutGroup("Первая руна")]
        [LabelText("Название руны")]
        [SuffixLabel("_captionLabel", Overlay = true)]
        [SerializeField]
        private UILabel _captionLabel1;

        [FoldoutGroup("Первая руна")]
        [LabelText("Спрайт руны")]
        [SuffixLabel("_runeSprite", Overlay = true)]
        [SerializeField]
        private UISprite _runeSprite1;

        [FoldoutGroup("Первая руна")]
        [LabelText("Описание руны")]
        [SuffixLabel("_descriptionLabel", Overlay = true)]
        [SerializeField]
        private UILabel _descriptionLabel1;
        #endregion

        #region Second Rune Result
        [FoldoutGroup("Вторая руна")]
        [LabelText("Разделитель руны")]
        [SuffixLabel("_chapterLabel2", Overlay = true)]
        [SerializeField]
        private UILabel _chapterLabel2;

        [FoldoutGroup("Вторая руна")]
        [LabelText("Название руны")]
        [SuffixLabel("_captionLabel", Overlay = true)]
        [SerializeField]
        private UILabel _captionLabel2;

        [FoldoutGroup("Вторая руна")]
        [LabelText("Спрайт руны")]
        [SuffixLabel("_runeSprite", Overlay = true)]
        [SerializeField]
        private UISprite _runeSprite2;

        [FoldoutGroup("Вторая руна")]
        [LabelText("Описание руны")]
        [SuffixLabel("_descriptionLabel", Overlay = true)]
        [SerializeField]
        private UILabel _descriptionLabel2;
        #endregion

        #region Third Rune Result
        [FoldoutGroup("Третья руна")]
        [LabelText("Разделитель руны")]
        [SuffixLabel("_chapterLabel3", Overlay = true)]
        [SerializeField]
        private UILabel _chapterLabel3;

        [FoldoutGroup("Третья руна")]
        [LabelText("Название руны")]
        [SuffixLabel("_captionLabel", Overlay = true)]
        [SerializeField]
        private UILabel _captionLabel3;

        [FoldoutGroup("Третья руна")]
        [LabelText("Спрайт руны")]
        [SuffixLabel("_runeSprite", Overlay = true)]
        [SerializeField]
        private UISprite _runeSprite3;

        [FoldoutGroup("Третья руна")]
        [LabelText("Описание руны")]
        [SuffixLabel("_descriptionLabel", Overlay = true)]
        [SerializeField]
        private UILabel _descriptionLabel3;
        #endregion

        /// <summary>
        /// Taken in Start from the first caption label's parent; its position is reset after the
        /// result text changes.
        /// </summary>
        private UIScrollView _resultScrollView;
        private System.Random _random = new System.Random();
        /// <summary>
        /// One tween per generated rune, in creation order; also the route to each rune's UIButton
        /// in later loops.
        /// </summary>
        private TweenPosition[] _runesTweenPositions;
        /// <summary>
        /// Per pick, the number behind the sprite and description keys: twice the rune number,
        /// minus one on some picks.
        /// </summary>
        [SerializeField]
        private int[] _runesResult;
        /// <summary>
        /// Per pick, the rune number from 1 to 25, used for caption keys and to reject repeats; the
        /// zeros of a fresh array never match, since picks start at 1.
        /// </summary>
        [SerializeField]
        private int[] _runesNameResult;
        private int _amountRunes;
        /// <summary>
        /// Picks made so far in the current draw, which is also the array slot the next pick writes
        /// to.
        /// </summary>
        private int _counterAmountRunes;
        private int _currentNumberRune;
        /// <summary>
        /// Gate read by SelectRune; it is false from a pick until the next prompt, and during a
        /// repeat reset.
        /// </summary>
        private bool _availableSelectionRunes;
        private GameController _gameController;
        private GUIAnimator _guiAnimator;

        /// <summary>
        /// Resolves the shared controller and animator and the two parent components, then builds
        /// the rune field once.
        /// </summary>
        private void Start()
        {
            _gameController = GameController.Instance;
            _guiAnimator = GUIAnimator.Instance;
            _resultScrollView = _captionLabel1.transform.parent.GetComponent<UIScrollView>();
            _helpTweenAlpha = _helpLabel.transform.parent.GetComponent<TweenAlpha>();
            GenerateField();
        }

        /// <summary>
        /// Reposition must run before the loop reads localPosition, so that each tween's target is
        /// the rune's grid slot. ResetToBeginning then puts each rune at its start position until
        /// OpenSomeRunes plays it.
        /// </summary>
        private void GenerateField()
        {
            _runesTweenPositions = new TweenPosition[25];
            for (var i = 0; i < 25; i++)
            {
                var rune = Instantiate(_runeClone);
                rune.name = string.Format("Rune_{0:00}", i + 1);
                rune.parent = _runesParent;
                rune.localScale = Vector3.one;
                EventDelegate.Add(rune.GetComponent<UIButton>().onClick, SelectRune);
                _runesTweenPositions[i] = rune.GetComponent<TweenPosition>();
                // The int form of Random.Range excludes the upper bound, so the face is one of the
                // sprite names "50" to "59".
                rune.GetComponent<UISprite>().spriteName = UnityEngine.Random.Range(50, 60).ToString("00");
                rune.GetComponent<UISprite>().depth = 3;
                rune.GetComponent<UISprite>().ParentHasChanged();
            }
            _runesParent.GetComponent<UIGrid>().Reposition();
            foreach (var tweenPosition in _runesTweenPositions)
            {
                tweenPosition.to = tweenPosition.transform.localPosition;
                tweenPosition.ResetToBeginning();
            }
        }

        /// <summary>
        /// Expects 2 or 3, since the result panel always reads slots 0 and 1, and _shadowRunes
        /// needs one entry per pick. A value of 3 gets the first/second headings; any other value
        /// gets the two-rune headings. The third-rune widgets are shown only for 3.
        /// </summary>
        public void OpenSomeRunes(int amountRunes)
        {
            _availableSelectionRunes = true;
            _amountRunes = amountRunes;
            // Fresh arrays clear the previous draw's picks, so the repeat check in SelectRune
            // starts empty.
            _runesResult = new int[_amountRunes];
            _runesNameResult = new int[_amountRunes];
            _counterAmountRunes = 0;
            if (amountRunes == 3)
            {
                _chapters[0].text = LocalizationManager.GetTranslation("LBL_RESULT_RUNE_FIRST");
                _chapters[1].text = LocalizationManager.GetTranslation("LBL_RESULT_RUNE_SECOND");
            }
            else
            {
                _chapters[0].text = LocalizationManager.GetTranslation("LBL_RESULT_RUNE_ONE");
                _chapters[1].text = LocalizationManager.GetTranslation("LBL_RESULT_RUNE_TWO");
            }
            _chapterLabel3.gameObject.SetActive(_amountRunes == 3);
            _captionLabel3.gameObject.SetActive(_amountRunes == 3);
            _runeSprite3.gameObject.SetActive(_amountRunes == 3);
            _descriptionLabel3.gameObject.SetActive(_amountRunes == 3);
            foreach (var tweenPosition in _runesTweenPositions)
            {
                var button = tweenPosition.GetComponent<UIButton>();
                button.enabled = true;
                button.normalSprite = UnityEngine.Random.Range(50, 60).ToString("00");
                // A random start delay of 0.1 to 0.4 s staggers the runes flying in.
                tweenPosition.delay = UnityEngine.Random.Range(0.1f, 0.4f);
                tweenPosition.ResetToBeginning();
                tweenPosition.PlayForward();
            }
            _helpLabel.text = LocalizationManager.GetTranslation("LBL_SELECTRUNE_FIRST");
            _helpTweenAlpha.delay = 1.0f;
            _helpTweenAlpha.PlayForward();
            // Shadows from an earlier draw are hidden until a new pick places them.
            foreach (var sprite in _shadowRunes)
                sprite.alpha = 0.0f;
            _repeatButtonTweenAlpha.PlayReverse();
        }

        public void SelectRune()
        {
            if (!_availableSelectionRunes)
                return;
            // Disabling the clicked button stops the same rune from being clicked twice in one
            // draw.
            UIButton.current.enabled = false;
            var selectRune = -1;
            // Rejection loop: it draws 1 to 25 and retries when the number is already in this
            // draw. With at most three picks, a free number always exists.
            do
            {
                selectRune = UnityEngine.Random.Range(1, 26);
                foreach (var rune in _runesNameResult)
                {
                    if (rune == selectRune)
                    {
                        selectRune = -1;
                        break;
                    }
                }
            } while (selectRune == -1);
            _runesNameResult[_counterAmountRunes] = selectRune;
            // Next(100) > 50 holds for 51 to 99, so about 49% of picks subtract one; for example,
            // rune 7 gives 14 or 13.
            _runesResult[_counterAmountRunes] = selectRune * 2 - ((_random.Next(100) > 50) ? 1 : 0);
            var selectButtonRune = UIButton.current.GetComponent<UISprite>();
            var selectSpriteName = _runesResult[_counterAmountRunes].ToString("00");
            _shadowRunes[_counterAmountRunes].spriteName = selectSpriteName;
            selectButtonRune.spriteName = selectSpriteName;
            _shadowRunes[_counterAmountRunes].alpha = 1.0f;
            // The shadow copies the chosen sprite and sits at the clicked rune's position.
            _shadowRunes[_counterAmountRunes].transform.localPosition = UIButton.current.transform.localPosition;
            // The coroutine runs synchronously up to its first yield. The gate is therefore closed
            // and the counter advanced before SelectRune returns.
            StartCoroutine(SelectRuneCoroutine());
        }

        private IEnumerator SelectRuneCoroutine()
        {
            _availableSelectionRunes = false;
            _helpTweenAlpha.delay = 0f;
            _helpTweenAlpha.PlayReverse();
            _counterAmountRunes += 1;
            // For a two-rune draw, the second pick reaches this branch; for three runes, the third
            // does.
            if (_counterAmountRunes >= _amountRunes)
            {
                yield return new WaitForSeconds(1.0f);
                ShowResult();
            }
            else
            {
                yield return new WaitForSeconds(1.0f);
                // After the first pick, the counter is 1 and the prompt asks for the second rune;
                // after the second pick of a three-rune draw, it asks for the third.
                if (_counterAmountRunes == 1)
                    _helpLabel.text = LocalizationManager.GetTranslation("LBL_SELECTRUNE_SECOND");
                else if (_counterAmountRunes == 2)
                    _helpLabel.text = LocalizationManager.GetTranslation("LBL_SELECTRUNE_THIRD");
                _helpTweenAlpha.PlayForward();
                _availableSelectionRunes = true;
            }
        }

        /// <summary>
        /// Starts filling the panel and plays its open animation in the same frame, then records
        /// the result state.
        /// </summary>
        private void ShowResult()
        {
            StartCoroutine(ShowResultCoroutine());
            _guiAnimator.PlayTweenersGroup("SomeRunesResultOpen", 0f);
            _gameController.GameState = EGameState.ManyRunesResult;
        }

        /// <summary>
        /// Anchors are set to update every frame while new text lands, so the layout follows the
        /// text sizes. After 0.1 s the texts and sprites are filled from the pick arrays, then the
        /// scroll view is reset. After 0.5 s a final anchor pass runs, and after another 0.5 s
        /// updates drop back to OnEnable. The repeat button then fades in.
        /// </summary>
        private IEnumerator ShowResultCoroutine()
        {
            _captionLabel1.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            _runeSprite1.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            _descriptionLabel1.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            _chapterLabel2.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            _captionLabel2.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            _runeSprite2.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            _descriptionLabel2.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            if (_amountRunes == 3)
            {
                _chapterLabel3.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
                _captionLabel3.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
                _runeSprite3.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
                _descriptionLabel3.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            }
            yield return new WaitForSeconds(0.1f);

            _captionLabel1.text = LocalizationManager.GetTranslation("RUNE_CAPTION_" + _runesNameResult[0].ToString("00"));
            // The trailing underscore selects a different sprite name from the field's "00" faces,
            // keyed by the same number.
            _runeSprite1.spriteName = _runesResult[0].ToString("00") + "_";
            _descriptionLabel1.text = LocalizationManager.GetTranslation("RUNE_DIVINATION_" + _runesResult[0].ToString("00"));
            _captionLabel2.text = LocalizationManager.GetTranslation("RUNE_CAPTION_" + _runesNameResult[1].ToString("00"));
            _runeSprite2.spriteName = _runesResult[1].ToString("00") + "_";
            _descriptionLabel2.text = LocalizationManager.GetTranslation("RUNE_DIVINATION_" + _runesResult[1].ToString("00"));
            if (_amountRunes == 3)
            {
                _captionLabel3.text = LocalizationManager.GetTranslation("RUNE_CAPTION_" + _runesNameResult[2].ToString("00"));
                _runeSprite3.spriteName = _runesResult[2].ToString("00") + "_";
                _descriptionLabel3.text = LocalizationManager.GetTranslation("RUNE_DIVINATION_" + _runesResult[2].ToString("00"));
            }
            _resultScrollView.ResetPosition();
            yield return new WaitForSeconds(0.5f);
            _captionLabel1.UpdateAnchors();
            _runeSprite1.UpdateAnchors();
            _descriptionLabel1.UpdateAnchors();
            _chapterLabel2.UpdateAnchors();
            _captionLabel2.UpdateAnchors();
            _runeSprite2.UpdateAnchors();
            _descriptionLabel2.UpdateAnchors();
            if (_amountRunes == 3)
            {
                _chapterLabel3.UpdateAnchors();
                _captionLabel3.UpdateAnchors();
                _runeSprite3.UpdateAnchors();
                _descriptionLabel3.UpdateAnchors();
            }
            yield return new WaitForSeconds(0.5f);
            _captionLabel1.updateAnchors = UIRect.AnchorUpdate.OnEnable;
            _runeSprite1.updateAnchors = UIRect.AnchorUpdate.OnEnable;
            _descriptionLabel1.updateAnchors = UIRect.AnchorUpdate.OnEnable;
            _chapterLabel2.updateAnchors = UIRect.AnchorUpdate.OnEnable;
            _captionLabel2.updateAnchors = UIRect.AnchorUpdate.OnEnable;
            _runeSprite2.updateAnchors = UIRect.AnchorUpdate.OnEnable;
            _descriptionLabel2.updateAnchors = UIRect.AnchorUpdate.OnEnable;
            if (_amountRunes == 3)
            {
                _chapterLabel3.updateAnchors = UIRect.AnchorUpdate.OnEnable;
                _captionLabel3.updateAnchors = UIRect.AnchorUpdate.OnEnable;
                _runeSprite3.updateAnchors = UIRect.AnchorUpdate.OnEnable;
                _descriptionLabel3.updateAnchors = UIRect.AnchorUpdate.OnEnable;
            }
            _repeatButtonTweenAlpha.PlayForward();
        }

        /// <summary>
        /// Plays the close animation and returns the game state to the rune-field state.
        /// </summary>
        public void HideResult()
        {
            _guiAnimator.PlayTweenersGroup("SomeRunesResultClose", 0f);
            _gameController.GameState = EGameState.ManyRunes;
        }

        public void RepeatDivination()
        {
            StartCoroutine(RepeatDivinationCoroutine());
        }

        /// <summary>
        /// Fades out the repeat button and shadows, then disables the runes and plays their tweens
        /// back. After 0.75 s it re-enables the runes with new faces and delays and plays them in.
        /// It resets the picks and counter, and reopens selection 0.45 s later.
        /// </summary>
        private IEnumerator RepeatDivinationCoroutine()
        {
            _repeatButtonTweenAlpha.PlayReverse();
            foreach (var sprite in _shadowRunes)
                sprite.alpha = 0.0f;
            foreach (var tweenPosition in _runesTweenPositions)
            {
                var button = tweenPosition.GetComponent<UIButton>();
                button.enabled = false;
                tweenPosition.PlayReverse();
            }
            yield return new WaitForSeconds(0.75f);
            foreach (var tweenPosition in _runesTweenPositions)
            {
                var button = tweenPosition.GetComponent<UIButton>();
                button.enabled = true;
                button.normalSprite = UnityEngine.Random.Range(50, 60).ToString("00");
                tweenPosition.delay = UnityEngine.Random.Range(0.1f, 0.4f);
                tweenPosition.PlayForward();
            }
            // The amount is kept from OpenSomeRunes, so a repeat draws the same number of runes.
            _runesResult = new int[_amountRunes];
            _runesNameResult = new int[_amountRunes];
            _counterAmountRunes = 0;
            _helpLabel.text = LocalizationManager.GetTranslation("LBL_SELECTRUNE_FIRST");
            yield return new WaitForSeconds(0.45f);
            // Selection opens only after the wait, so clicks during the fly-in are ignored.
            _availableSelectionRunes = true;
            _helpTweenAlpha.delay = 1.0f;
            _helpTweenAlpha.PlayForward();
        }
    }
}
