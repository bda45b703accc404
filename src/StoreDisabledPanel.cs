/*
 * A store panel that adds no behaviour of its own and passes button events on to BasePanel.
 */
using UnityEngine;

public class StoreDisabledPanel : BasePanel {
    public override void HandleButtonEvents(OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState) {
        base.HandleButtonEvents(player, button, buttonState);
    }
}
