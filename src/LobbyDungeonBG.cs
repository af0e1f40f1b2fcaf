/*
 * Drives the lobby dungeon background Animator through bool parameters. `changeBG` handles a
 * direct switch between a story and its "_next" variant. Any other change starts the "out"
 * animation and sets `bg` to OutScene. While `bg` is OutScene, each update runs `setAnim`.
 * `setAnim` waits for the default or out state, then resets all bools and sets "in" plus the bool
 * for the pending quest. Otherwise `checkDefaultAnim` clears "out" and "in" once the animator has
 * left default.
 */
using UnityEngine;

public class LobbyDungeonBG : UIControllBase
{
    /// <summary>
    /// OutScene means a new background is still pending and `setAnim` must run on each update.
    /// </summary>
    private BGType bg;
    private QuestType quest;
    private Animator anim;

    private enum BGType
    {
        None,
        OriginalQuest,
        OriginalQuest_Next,
        AnimeQuest,
        AnimeQuest_Next,
        EventQuest,
        OutScene
    }

    public enum QuestType
    {
        None,
        OriginalQuest,
        OriginalQuest_Next,
        AnimeQuest,
        AnimeQuest_Next,
        EventQuest
    }

    public void changeBG(QuestType type)
    {
        // Requesting the current quest again is a no-op, so repeated calls do not restart
        // animations.
        if ((this.anim == null) || (this.quest == type))
        {
            return;
        }
        // Only a pair of the same story swaps in place, e.g. AnimeQuest to AnimeQuest_Next turns
        // storyA off and storyA_next on without playing out.
        if (this.quest == QuestType.AnimeQuest && type == QuestType.AnimeQuest_Next)
        {
            this.anim.SetBool("storyA", false);
            this.anim.SetBool("storyA_next", true);
            this.anim.SetBool("out", false);
            this.bg = BGType.AnimeQuest_Next;
        }
        else if (this.quest == QuestType.AnimeQuest_Next && type == QuestType.AnimeQuest)
        {
            this.anim.SetBool("storyA", true);
            this.anim.SetBool("storyA_next", false);
            this.anim.SetBool("out", false);
            this.bg = BGType.AnimeQuest;
        }
        else if (this.quest == QuestType.OriginalQuest && type == QuestType.OriginalQuest_Next)
        {
            this.anim.SetBool("storyO", false);
            this.anim.SetBool("storyO_next", true);
            this.anim.SetBool("out", false);
            this.bg = BGType.OriginalQuest_Next;
        }
        else if (this.quest == QuestType.OriginalQuest_Next && type == QuestType.OriginalQuest)
        {
            this.anim.SetBool("storyO", true);
            this.anim.SetBool("storyO_next", false);
            this.anim.SetBool("out", false);
            this.bg = BGType.OriginalQuest;
        }
        else
        {
            // When the animator is already in default, no out animation is needed; OutScene still
            // lets `setAnim` start the new background on the next update.
            if (!this.anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.default"))
            {
                this.anim.SetBool("out", true);
            }
            this.bg = BGType.OutScene;
        }
        this.quest = type;
    }

    private void setAnim()
    {
        if (this.anim == null)
        {
            return;
        }
        AnimatorStateInfo currentAnimatorStateInfo = this.anim.GetCurrentAnimatorStateInfo(0);
        // New quest bools are applied only once the animator sits in default or out, after
        // clearing every bool so no old story stays set.
        if (currentAnimatorStateInfo.IsName("Base Layer.default") || currentAnimatorStateInfo.IsName("Base Layer.out"))
        {
            this.anim.SetBool("storyA", false);
            this.anim.SetBool("storyA_next", false);
            this.anim.SetBool("storyO", false);
            this.anim.SetBool("storyO_next", false);
            this.anim.SetBool("event", false);
            this.anim.SetBool("out", false);
            this.anim.SetBool("in", true);
            switch (this.quest)
            {
                case QuestType.OriginalQuest:
                    {
                        this.anim.SetBool("storyO", true);
                        this.bg = BGType.OriginalQuest;
                        break;
                    }
                case QuestType.AnimeQuest:
                    {
                        this.anim.SetBool("storyA", true);
                        this.bg = BGType.AnimeQuest;
                        break;
                    }
                case QuestType.EventQuest:
                    {
                        this.anim.SetBool("event", true);
                        this.bg = BGType.EventQuest;
                        break;
                    }
                // For a "_next" quest only the base story starts and `bg` stays OutScene. Later
                // updates reach the branches below and switch to the "_next" bool once the base
                // story state is playing.
                case QuestType.OriginalQuest_Next:
                    {
                        this.anim.SetBool("storyO", true);
                        break;
                    }
                case QuestType.AnimeQuest_Next:
                    {
                        this.anim.SetBool("storyA", true);
                        break;
                    }
                default:
                    {
                        // With no quest, "in" is still set but no story bool is.
                        this.bg = BGType.None;
                        break;
                    }
            }
        }
        else if (this.quest == QuestType.OriginalQuest_Next)
        {
            if (currentAnimatorStateInfo.IsName("Base Layer.storyO"))
            {
                this.anim.SetBool("storyO", false);
                this.anim.SetBool("storyO_next", true);
            }
        }
        else if ((this.quest == QuestType.AnimeQuest_Next) && currentAnimatorStateInfo.IsName("Base Layer.storyA"))
        {
            this.anim.SetBool("storyA", false);
            this.anim.SetBool("storyA_next", true);
        }
    }

    private void checkDefaultAnim()
    {
        // Once the animator has left default, out and in are cleared so they act only once.
        if (!this.anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.default"))
        {
            this.anim.SetBool("out", false);
            this.anim.SetBool("in", false);
        }
    }

    protected override void awakeControll()
    {
        // Also resets `bg` and `quest`, so the first `changeBG` with any real quest takes the out
        // path.
        this.anim = base.GetComponent<Animator>();
        this.bg = BGType.None;
        this.quest = QuestType.None;
    }

    protected override void updateControll()
    {
        BGType bg = this.bg;
        if (bg != BGType.OutScene)
        {
            this.checkDefaultAnim();
        }
        else
        {
            this.setAnim();
        }
    }
}
