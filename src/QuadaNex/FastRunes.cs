using I2.Loc;
using Sirenix.OdinInspector;
using UnityEngine;

namespace QuadaNex
{
    /// <summary>
    /// The quick-rune panel: draws one rune as SomeRunes draws a pick, and shows a rune's name,
    /// sprite and reading, also for the rune descriptions that share this panel.
    /// </summary>
    public class FastRunes : MonoSingleton<FastRunes>
    {
        [FoldoutGroup("Быстрая руна")]
        [LabelText("Название руны")]
        [SuffixLabel("_captionLabel", Overlay = true)]
        [SerializeField]
        private UILabel _captionLabel;

        [FoldoutGroup("Быстрая руна")]
        [LabelText("Спрайт руны")]
        [SuffixLabel("_runeSprite", Overlay = true)]
        [SerializeField]
        private UISprite _runeSprite;

        [FoldoutGroup("Быстрая руна")]
        [LabelText("Описание руны")]
        [SuffixLabel("_descriptionLabel", Overlay = true)]
        [SerializeField]
        private UILabel _descriptionLabel;

        private System.Random _random = new System.Random();

        public void GetFastRune()
        {
            // Rune numbers 1..25, oriented as in SomeRunes.SelectRune: 2n or 2n-1.
            var rune = UnityEngine.Random.Range(1, 26);
            ShowRune(rune, rune * 2 - ((_random.Next(100) > 50) ? 1 : 0));
        }

        /// <summary>
        /// The caption key takes the bare rune number, the sprite and reading keys the oriented
        /// index.
        /// </summary>
        public void ShowRune(int rune, int orientedRune)
        {
            _captionLabel.text = LocalizationManager.GetTranslation("RUNE_CAPTION_" + rune.ToString("00"));
            _runeSprite.spriteName = orientedRune.ToString("00") + "_";
            _descriptionLabel.text = LocalizationManager.GetTranslation("RUNE_DIVINATION_" + orientedRune.ToString("00"));
            _captionLabel.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }
    }
}
