using I2.Loc;
using Sirenix.OdinInspector;
using UnityEngine;

namespace QuadaNex
{
    /// <summary>
    /// The list of the 25 runes: built on the first opening, a tapped rune opens on the quick-rune
    /// panel with its upright reading.
    /// </summary>
    public class DescriptionRunes : MonoSingleton<DescriptionRunes>
    {
        [FoldoutGroup("Описание рун")]
        [LabelText("Префаб руны")]
        [SuffixLabel("_descriptionClone", Overlay = true)]
        [SerializeField]
        private Transform _descriptionClone;

        [FoldoutGroup("Описание рун")]
        [LabelText("Парент рун")]
        [SuffixLabel("_descriptionsParent", Overlay = true)]
        [SerializeField]
        private Transform _descriptionsParent;

        [FoldoutGroup("Описание рун")]
        [LabelText("Скролл списка")]
        [SuffixLabel("_scrollView", Overlay = true)]
        [SerializeField]
        private UIScrollView _scrollView;

        private UIButton[] _descriptionButtons;

        public void OpenDescription()
        {
            if (_descriptionButtons == null)
            {
                GenerateList();
            }
            // Captions follow the current language on every opening.
            for (var i = 0; i < 25; i++)
            {
                _descriptionButtons[i].GetComponentInChildren<UILabel>().text =
                    LocalizationManager.GetTranslation(string.Format("RUNE_CAPTION_{0:00}", i + 1));
            }
            _scrollView.ResetPosition();
        }

        private void GenerateList()
        {
            _descriptionButtons = new UIButton[25];
            for (var i = 0; i < 25; i++)
            {
                var rune = Instantiate(_descriptionClone);
                rune.name = string.Format("Description_{0:00}", i + 1);
                rune.parent = _descriptionsParent;
                rune.localScale = Vector3.one;
                // The list shows each rune upright: oriented index 2n.
                rune.GetComponent<UISprite>().spriteName = ((i + 1) * 2).ToString("00");
                _descriptionButtons[i] = rune.GetComponent<UIButton>();
                EventDelegate.Add(_descriptionButtons[i].onClick, SelectRune);
            }
            _descriptionsParent.GetComponent<UIGrid>().Reposition();
        }

        public void SelectRune()
        {
            var name = UIButton.current.name;
            var rune = int.Parse(name.Substring(name.Length - 2));
            GameController.Instance.GameState = EGameState.DescriptionRune;
            FastRunes.Instance.ShowRune(rune, rune * 2);
            SetButtonsEnabled(false);
            GUIAnimator.Instance.PlayTweenersGroup("FastRuneOpen");
        }

        public void HideDescription()
        {
            SetButtonsEnabled(true);
        }

        private void SetButtonsEnabled(bool value)
        {
            foreach (var button in _descriptionButtons)
            {
                button.enabled = value;
            }
        }
    }
}
