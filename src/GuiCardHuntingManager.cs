/*
 * Declares the one callback, PushHuntingPopupClose, that implementers must provide.
 */
using UnityEngine;

public interface GuiCardHuntingManager
{
    void PushHuntingPopupClose();
}
