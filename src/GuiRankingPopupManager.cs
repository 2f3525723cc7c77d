/*
 * Declares the one callback, PushRankingPopupClose, that implementers must provide.
 */
using UnityEngine;

public interface GuiRankingPopupManager {
    void PushRankingPopupClose();

}
