/*
 * Rewrites the dungeon title label on every frame. When a quest category is current, the category
 * type picks a message key prefix, and `target_message` is appended to that prefix. `open_page`
 * then decides whether the real title or the secret title is shown. With no category the label is
 * cleared.
 */
using System;
using UnityEngine;

public class LobbyDungeonTitle : MonoBehaviour
{
    public static int target_message;
    public static int open_page;
    private string message = string.Empty;
    private string secret_message = string.Empty;

    private void Update()
    {
        if (APEvent_Lobby_Dungeon.current_categ != null)
        {
            QuestCategList.typeCode typeCode;

            try
            {
                // Any exception while converting the category's type value falls back to Normal.
                typeCode = (QuestCategList.typeCode)Enum.ToObject(typeof(QuestCategList.typeCode), APEvent_Lobby_Dungeon.current_categ.type);
            }
            catch
            {
                typeCode = QuestCategList.typeCode.Normal;
            }

            string str = string.Empty;
            // Type codes other than Normal and Anime leave the prefix empty, so the key is only
            // the number.
            switch (typeCode)
            {
                case QuestCategList.typeCode.Normal:
                    str = "OriginalStory.Title";
                    break;

                case QuestCategList.typeCode.Anime:
                    str = "AnimeStory.Title";
                    break;
            }
            this.message = Messages.get(LocationEntityBase<Lobby_Dungeon>.getInstance().transform, str + LobbyDungeonTitle.target_message, new object[0]);
            this.secret_message = Messages.get(LocationEntityBase<Lobby_Dungeon>.getInstance().transform, "Story.TitleSecret", new object[0]);
            Transform transform = base.gameObject.transform.FindChild("title/title_Label");
            UILabel component = transform.GetComponent<UILabel>();
            // The real title shows when the page is past the target or the target is 0. E.g.
            // open_page 3 with target_message 2 shows the title, while target_message 3 shows the
            // secret text.
            if ((LobbyDungeonTitle.open_page > LobbyDungeonTitle.target_message) || (LobbyDungeonTitle.target_message == 0))
            {
                component.text = this.message;
            }
            else
            {
                component.text = this.secret_message;
            }
        }
        else
        {
            Transform transform2 = base.gameObject.transform.FindChild("title/title_Label");
            UILabel label2 = transform2.GetComponent<UILabel>();
            label2.text = string.Empty;
        }
    }
}
