using Assets.Core;
using UnityEngine;

namespace Assets.GameLogic.GameModules.TeachingModule
{
    public enum PromptType
    {
        _none,
        _weixin,
    }

    public enum showMode
    {
        _bottom,
    }

    public enum ArrowLocation
    {
        noSpecify,
    }

    /// <summary>
    /// The tutorial: its current step and the prompt pointing at the object to click.
    /// </summary>
    public class TeachingManager : Module<TeachingManager>
    {
        public PromptType Prompt;
        public GameObject PromptTarget { get; private set; }
        public string PromptText { get; private set; }

        /// <summary>Points the prompt at the target until that target's prompt is closed.</summary>
        public void showHorizonPrompt(GameObject target, int offsetX, showMode mode, int offsetY, ArrowLocation arrow)
        {
            PromptTarget = target;
            PromptText = null;
        }

        public void setHorizonText(string text)
        {
            PromptText = text;
        }

        public void closeHorizonPrompt(GameObject target)
        {
            if (PromptTarget != target)
                return;
            PromptTarget = null;
            PromptText = null;
        }
    }
}
