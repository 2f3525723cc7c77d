/*
 * Mail popup: each enable refreshes the list and the no-mail label and registers the popup as
 * open, and each disable unregisters it and resets the list position. Close and cancel go to the
 * manager, which detaches events and hides the popup. OnOpenAll sends a read-all request and
 * starts a spinner and blind lock, which the manager's read-all handler ends.
 */
using UnityEngine;

public class GuiPostPopup : GuiPopupBehaviour
{
    private GuiPostPopupManager manager = null;
    private GuiPostList PostListComponent;
    private GameObject Txt_Nomail;

    public void SetManager(GuiPostPopupManager manager)
    {
        this.manager = manager;
    }
    void Awake()
    {
        UICollection collection = GetComponent<UICollection>();
        // Without a UICollection both references stay null; SetNomail then returns early, but
        // ReGenerate and RePosition would dereference a null list.
        if (collection)
        {
            PostListComponent = collection.GetUIComponent<GuiPostList>("PostView");
            Txt_Nomail = collection.GetUIGameObject("Nomail");
        }
        SetNomail();
    }
    protected override bool GuiPopupCancel()
    {
        OnClose();
        // Returning true reports the cancel as handled after the manager has closed the popup.
        return true;
    }
    void OnEnable()
    {
        ReGenerate();
        GuiPopupOpen();
    }
    void OnDisable()
    {
        GuiPopupClose();
        RePosition();
    }
    private void OnClose()
    {
        if (manager != null)
            manager.PushedPostCloseButton();
    }
    private void OnOpenAll()
    {
        // Nothing is sent unless SyncPostReadList returns true.
        if (MonoSingleton<NetworkSession>.Instant.Data.Account.MyPostList.SyncPostReadList())
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_read_post_all(MonoSingleton<NetworkSession>.Instant.Data.Account.MyPostList.GetReadPostList());
            // The manager is passed as the owner; GuiPostButton later calls Stop with itself on
            // the final batch.
            MonoSingleton<GuiFrame>.Instant.Component<GuiDelayRotation>().Play(manager);
            MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
        }
    }
    public void SetNomail()
    {
        if (Txt_Nomail == null)
            return;

        // The label shows only when the account's post list is empty.
        if (MonoSingleton<NetworkSession>.Instant.Data.Account.MyPostList.Count == 0)
            Txt_Nomail.SetActive(true);
        else
            Txt_Nomail.SetActive(false);
    }
    public void ReGenerate()
    {
        SetNomail();
        PostListComponent.ReGernerater();
    }
    public void RePosition()
    {
        PostListComponent.Reposition();
    }
}
