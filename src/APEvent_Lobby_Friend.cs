/*
 * Routes each friend-menu choice to its lobby state after playing the accept sound, and treats
 * Escape (the Android back key) as a request to return home.
 */
using UnityEngine;

class APEvent_Lobby_Friend : APEvent_Lobby_ChildBase {

    private void Event_Select_List(){
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        changeState(typeof(LLState_Lobby_FriendList));
    }

    private void Event_Select_Notice(){
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        changeState(typeof(LLState_Lobby_FriendNotice));
    }

    private void Event_Select_Search(){
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        changeState(typeof(LLState_Lobby_FriendSearch));
    }
    private void Event_Select_Invite(){
        SystemBase<AudioManager2>.Instance.ReqSE("se_Accept");
        changeState(typeof(LLState_Lobby_OtherFriendInvite));
    }


    private void Update()
    {
        // The shared pressEscKey flag lets only one handler act on a press, and ReleaseCheck is
        // called every frame whether or not a press was handled here.
        if (!EscKeyController.pressEscKey)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // While loading, the press is ignored and the flag is left unset.
                    if (LoadBase.isLoading()) return;
                    EscKeyController.pressEscKey = true;
                    Event_Select_BackToHome();
                }
            }
            else if (Input.GetKeyDown("escape"))
            {
                if (LoadBase.isLoading()) return;
                EscKeyController.pressEscKey = true;
                Event_Select_BackToHome();
            }
        }

        EscKeyController.ReleaseCheck();
    }


}
