/*
 * Shows a purchase confirmation popup with a title, product text, an optional icon and one or two
 * price buttons, then reports the player's choice to a NormalBuyPopupInterface. A caller opens it
 * with OpenPopup, which resets state and builds the layout, and can then call the CheckCost
 * methods to mark each price button the player cannot afford. Those checks set the shortMoney
 * flags and a shop tab index that the OK handlers read, so a click on an unaffordable button goes
 * to OpenMiniShop instead of confirming. Closing or confirming notifies the manager and
 * deactivates the object, which runs GuiPopupClose through OnDisable.
 */
using UnityEngine;

public class GuiNormalBuyPopup : GuiPopupBehaviour
{
	public enum ButtonType
	{
		USE_CANCEL,
		NOT_USE_CANCEL
	}

	public enum ContextType
	{
		WITH_ICON,
		WITH_NO_ICON
	}

	/// <summary>
	/// NGUI colour tag put in front of a price label to grey it out; it is public and static, and
	/// GuiShopGrowthStoneBuyPopup reads it too.
	/// </summary>
	public static string disabledTextColor = "[7f7f7f]";

	private UICollection normalBuyPopupUI;

	private NormalBuyPopupInterface manager;

	/// <summary>
	/// Decides which object is the left button: Button_Cancel for USE_CANCEL, otherwise
	/// Button_BuyOK_2. SetPopupMode sets it.
	/// </summary>
	private GuiNormalBuyPopup.ButtonType popupButtonType = GuiNormalBuyPopup.ButtonType.NOT_USE_CANCEL;

	/// <summary>
	/// True when the left price cannot be paid, so a left OK click opens the mini shop instead of
	/// confirming. OpenPopup and ReSetLabelButton clear it.
	/// </summary>
	private bool leftShortMoney;

	private bool rightShortMoney;

	/// <summary>
	/// Button texts without colour tags, kept so ReSetLabelButton can remove the tags that
	/// SetButtonLabelColor adds.
	/// </summary>
	private string buttonTextLeft = string.Empty;

	private string buttonTextRight = string.Empty;

	/// <summary>
	/// Tab index from GetPaymentToShopTabIndex (Diamond 1, Ruby 2, Gold 3, else 0) for the side
	/// last clicked while short of money; OpenMiniShop, OpenDlgMsg and CallBackMsg read it.
	/// </summary>
	private int paymentTypeForDlg;

	private int leftPaymentTypeForDlg;

	private int rightPaymentTypeForDlg;

	private void Awake()
	{
		this.normalBuyPopupUI = base.GetComponent<UICollection>();
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// The SetActive(true) call in OpenPopup triggers this, so opening registers the popup through
	/// GuiPopupOpen, and SetActive(false) in the close paths triggers OnDisable.
	/// </summary>
	private void OnEnable()
	{
		base.GuiPopupOpen();
	}

	private void OnDisable()
	{
		base.GuiPopupClose();
	}

	/// <summary>
	/// Cancel hook from the base class: it runs the same close path as the close button and returns
	/// true.
	/// </summary>
	protected override bool GuiPopupCancel()
	{
		this.OnPopupClose();
		return true;
	}

	/// <summary>
	/// Order matters here. The flags are cleared and both buttons re-enabled before layout, and any
	/// CheckCost call must come after this, because SetLabelButton overwrites the price labels.
	/// DisableLeftButton reads popupButtonType before SetPopupMode updates it on a later line, so
	/// it acts on the button chosen by the previous opening (NOT_USE_CANCEL the first time).
	/// </summary>
	public void OpenPopup(string title, string iconPath, string context1, string context2, ShopPayment.Types rightPaymentType, string buttonTextRight, ShopPayment.Types leftPaymentType, string buttonTextLeft, GuiNormalBuyPopup.ContextType contextType, GuiNormalBuyPopup.ButtonType buttonType, NormalBuyPopupInterface manager)
	{
		base.gameObject.SetActive(true);
		this.manager = manager;
		this.buttonTextLeft = buttonTextLeft;
		this.buttonTextRight = buttonTextRight;
		this.leftShortMoney = false;
		this.rightShortMoney = false;
		this.DisableRightButton(true);
		this.DisableLeftButton(true);
		this.SetLabelMainTitle(title);
		this.SetPopupMode(contextType, buttonType);
		this.SetContext(contextType, iconPath, context1, context2);
		this.SetLabelButton(buttonType, rightPaymentType, buttonTextRight, leftPaymentType, buttonTextLeft);
		MonoSingleton<JukeBox>.Instant.Play("UI_16", false);
	}

	/// <summary>
	/// Passing true enables the button and false disables it, because DisableButton assigns sw
	/// straight to isEnabled.
	/// </summary>
	public void DisableRightButton(bool sw)
	{
		this.DisableButton(this.normalBuyPopupUI.GetImageButton("Button_BuyOK_1"), sw);
	}

	public void DisableLeftButton(bool sw)
	{
		if (this.popupButtonType == GuiNormalBuyPopup.ButtonType.USE_CANCEL)
		{
			this.DisableButton(this.normalBuyPopupUI.GetImageButton("Button_Cancel"), sw);
		}
		else
		{
			this.DisableButton(this.normalBuyPopupUI.GetImageButton("Button_BuyOK_2"), sw);
		}
	}

	/// <summary>
	/// Cash and None are skipped, so those prices are never marked. When the balance is short,
	/// Friendship disables the button and turns its label red but leaves rightShortMoney false.
	/// Other currencies keep the button clickable, grey its label and set rightShortMoney, so a
	/// click opens the mini shop. Example: a cost of 150 Diamond with 100 owned marks the button
	/// and stores tab 1.
	/// </summary>
	public void CheckCostRightButton(ShopPayment.Types paymentType, float cost)
	{
		if (paymentType != ShopPayment.Types.Cash && paymentType != ShopPayment.Types.None)
		{
			float currentMoney = this.GetCurrentMoney(paymentType);
			if (currentMoney < cost)
			{
				this.rightPaymentTypeForDlg = this.GetPaymentToShopTabIndex(paymentType);
				bool flag = paymentType == ShopPayment.Types.Friendship;
				if (flag)
				{
					this.DisableRightButton(false);
					this.SetButtonLabelColor("Button_BuyOK_1", "[ff0000]");
				}
				else
				{
					this.rightShortMoney = true;
					this.SetButtonLabelColor("Button_BuyOK_1", "[7f7f7f]");
				}
			}
		}
	}

	/// <summary>
	/// Same logic as CheckCostRightButton for the left side: it writes leftShortMoney and
	/// leftPaymentTypeForDlg and changes the Button_BuyOK_2 label.
	/// </summary>
	public void CheckCostLeftButton(ShopPayment.Types paymentType, float cost)
	{
		if (paymentType != ShopPayment.Types.Cash && paymentType != ShopPayment.Types.None)
		{
			float currentMoney = this.GetCurrentMoney(paymentType);
			if (currentMoney < cost)
			{
				this.leftPaymentTypeForDlg = this.GetPaymentToShopTabIndex(paymentType);
				bool flag = paymentType == ShopPayment.Types.Friendship;
				if (flag)
				{
					this.DisableLeftButton(false);
					this.SetButtonLabelColor("Button_BuyOK_2", "[ff0000]");
				}
				else
				{
					this.leftShortMoney = true;
					this.SetButtonLabelColor("Button_BuyOK_2", "[7f7f7f]");
				}
			}
		}
	}

	/// <summary>
	/// Unlike CheckCostRightButton, this has no Friendship case. A shortfall in any currency except
	/// Cash, Friendship included, sets rightShortMoney and greys the label, so the button stays
	/// enabled and a click goes to OpenMiniShop.
	/// </summary>
	public void CheckCostRightButtonForDirect(ShopPayment.Types paymentType, float cost)
	{
		if (paymentType != ShopPayment.Types.Cash && paymentType != ShopPayment.Types.None)
		{
			float currentMoney = this.GetCurrentMoney(paymentType);
			if (currentMoney < cost)
			{
				this.rightShortMoney = true;
				this.rightPaymentTypeForDlg = this.GetPaymentToShopTabIndex(paymentType);
				this.SetButtonLabelColor("Button_BuyOK_1", GuiNormalBuyPopup.disabledTextColor);
			}
		}
	}

	/// <summary>
	/// Left-side counterpart of CheckCostRightButtonForDirect.
	/// </summary>
	public void CheckCostLeftButtonForDirect(ShopPayment.Types paymentType, float cost)
	{
		if (paymentType != ShopPayment.Types.Cash && paymentType != ShopPayment.Types.None)
		{
			float currentMoney = this.GetCurrentMoney(paymentType);
			if (currentMoney < cost)
			{
				this.leftShortMoney = true;
				this.leftPaymentTypeForDlg = this.GetPaymentToShopTabIndex(paymentType);
				this.SetButtonLabelColor("Button_BuyOK_2", GuiNormalBuyPopup.disabledTextColor);
			}
		}
	}

	/// <summary>
	/// Clears both short flags and rewrites the price labels from the stored texts, which removes
	/// the colour tags. In USE_CANCEL mode only the right label is restored. Button enabled states
	/// are not changed, so a button disabled by the Friendship check stays disabled.
	/// </summary>
	public void ReSetLabelButton()
	{
		this.leftShortMoney = false;
		this.rightShortMoney = false;
		UILabel rightPriceLabel = this.normalBuyPopupUI.GetUIGameObject("Button_BuyOK_1").transform.FindChild("txt_Price").GetComponent<UILabel>();
		UILabel leftPriceLabel = this.normalBuyPopupUI.GetUIGameObject("Button_BuyOK_2").transform.FindChild("txt_Price").GetComponent<UILabel>();
		if (this.popupButtonType == GuiNormalBuyPopup.ButtonType.USE_CANCEL)
		{
			rightPriceLabel.text = this.buttonTextRight;
		}
		else
		{
			rightPriceLabel.text = this.buttonTextRight;
			leftPriceLabel.text = this.buttonTextLeft;
		}
	}

	public void SetLabelInstantComment(string text)
	{
		this.normalBuyPopupUI.SetLabel("Label_InstantComment", text);
	}

	/// <summary>
	/// Shows exactly one of the two context objects and stores buttonType, which DisableLeftButton
	/// and ReSetLabelButton read later.
	/// </summary>
	private void SetPopupMode(GuiNormalBuyPopup.ContextType contextType, GuiNormalBuyPopup.ButtonType buttonType)
	{
		bool state = true;
		if (contextType == GuiNormalBuyPopup.ContextType.WITH_NO_ICON)
		{
			state = false;
		}
		this.normalBuyPopupUI.SetActive("Object_ContextWithIcon", state);
		this.normalBuyPopupUI.SetActive("Object_ContextNoIcon", !state);
		if (buttonType == GuiNormalBuyPopup.ButtonType.USE_CANCEL)
		{
			this.SetActiveCancelButton(true);
		}
		else
		{
			this.SetActiveCancelButton(false);
		}
		this.popupButtonType = buttonType;
	}

	/// <summary>
	/// Button_Cancel and Button_BuyOK_2 share the left slot, so showing one hides the other.
	/// </summary>
	private void SetActiveCancelButton(bool sw)
	{
		this.normalBuyPopupUI.SetActive("Button_Cancel", sw);
		this.normalBuyPopupUI.SetActive("Button_BuyOK_2", !sw);
	}

	private void SetContext(GuiNormalBuyPopup.ContextType type, string iconPath, string context1, string context2)
	{
		if (type == GuiNormalBuyPopup.ContextType.WITH_ICON)
		{
			this.SetContextTypeWithIcon(this.normalBuyPopupUI.GetUIGameObject("Object_ContextWithIcon").transform, context1, context2, iconPath);
		}
		else
		{
			this.SetContextTypeNoIcon(this.normalBuyPopupUI.GetUIGameObject("Object_ContextNoIcon").transform, context1, context2);
		}
	}

	private void SetContextTypeWithIcon(Transform target, string product, string comment, string iconPath)
	{
		target.FindChild("Label_Product").GetComponent<UILabel>().text = product;
		target.FindChild("Label_Comment").GetComponent<UILabel>().text = comment;
		this.SetTexture(iconPath, target.FindChild("ShopIcon_Texture").GetComponent<UITexture>());
	}

	private void SetContextTypeNoIcon(Transform target, string product, string comment)
	{
		target.FindChild("Label_Product").GetComponent<UILabel>().text = product;
		target.FindChild("Label_Comment").GetComponent<UILabel>().text = comment;
	}

	private void SetLabelButton(GuiNormalBuyPopup.ButtonType buttonType, ShopPayment.Types rightPaymentType, string buttonTextRight, ShopPayment.Types leftPaymentType, string buttonTextLeft)
	{
		Transform uIGameObject = this.normalBuyPopupUI.GetUIGameObject("Button_BuyOK_1").transform;
		Transform uIGameObject2 = this.normalBuyPopupUI.GetUIGameObject("Button_BuyOK_2").transform;
		if (buttonType == GuiNormalBuyPopup.ButtonType.USE_CANCEL)
		{
			this.SetLabelButton(uIGameObject, rightPaymentType, buttonTextRight);
		}
		else
		{
			this.SetLabelButton(uIGameObject, rightPaymentType, buttonTextRight);
			this.SetLabelButton(uIGameObject2, leftPaymentType, buttonTextLeft);
		}
	}

	/// <summary>
	/// For None, the currency sprite is hidden and the text is centred at local zero. Any other
	/// type shows its sprite and moves the text 18 units to the right so it clears the icon. A type
	/// with no sprite case gets an empty sprite name.
	/// </summary>
	private void SetLabelButton(Transform target, ShopPayment.Types paymentType, string text)
	{
		UILabel priceLabel = target.FindChild("txt_Price").GetComponent<UILabel>();
		UISprite priceIcon = target.FindChild("icon_PriceBig ( Sprite )").GetComponent<UISprite>();
		if (paymentType == ShopPayment.Types.None)
		{
			priceIcon.enabled = false;
			priceLabel.transform.localPosition = Vector3.zero;
			priceLabel.text = text;
		}
		else
		{
			priceIcon.enabled = true;
			priceIcon.spriteName = this.GetAssetSpriteName(paymentType);
			priceLabel.transform.localPosition = new Vector3(18f, 0f, 0f);
			priceLabel.text = text;
		}
	}

	/// <summary>
	/// Wraps the current text in a colour tag and NGUI's [-] reset, so 100 becomes [7f7f7f]100[-].
	/// Each call adds another pair of tags; ReSetLabelButton restores the plain text.
	/// </summary>
	private void SetButtonLabelColor(string objectName, string color)
	{
		UILabel component = this.normalBuyPopupUI.GetUIGameObject(objectName).transform.FindChild("txt_Price").GetComponent<UILabel>();
		component.text = color + component.text + "[-]";
	}

	private void SetLabelMainTitle(string text)
	{
		this.normalBuyPopupUI.SetLabel("Label_MainTitle", text);
	}

	/// <summary>
	/// Leaves the texture as it is when the asset does not load as a Texture2D or the target is
	/// null.
	/// </summary>
	private void SetTexture(string path, UITexture texture)
	{
		Texture2D texture2D = null;
		texture2D = (ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D);
		if (texture2D != null && texture != null)
		{
			texture.mainTexture = texture2D;
		}
	}

	/// <summary>
	/// Friendship and Cash map to 0, which OpenMiniShop ignores.
	/// </summary>
	private int GetPaymentToShopTabIndex(ShopPayment.Types type)
	{
		if (type == ShopPayment.Types.Diamond)
		{
			return 1;
		}
		if (type == ShopPayment.Types.Ruby)
		{
			return 2;
		}
		if (type == ShopPayment.Types.Gold)
		{
			return 3;
		}
		return 0;
	}

	private string GetAssetSpriteName(ShopPayment.Types paymentType)
	{
		string result = string.Empty;
		switch (paymentType)
		{
		case ShopPayment.Types.Diamond:
			result = "DiaPrice_Dia_Big";
			break;
		case ShopPayment.Types.Ruby:
			result = "RubyPrice_Ruby_Big";
			break;
		case ShopPayment.Types.Gold:
			result = "GoldPrice_Goldicon_Big";
			break;
		case ShopPayment.Types.Friendship:
			result = "Priceicon_FriendshipPoint";
			break;
		case ShopPayment.Types.Cash:
			result = "MoneyPrice_Money_Big";
			break;
		}
		return result;
	}

	/// <summary>
	/// Reads the live account balance; Cash, None and any other type give 0. Diamond, Ruby and
	/// Friendship are cast to float, while Gold is assigned directly.
	/// </summary>
	private float GetCurrentMoney(ShopPayment.Types paymentType)
	{
		float result = 0f;
		switch (paymentType)
		{
		case ShopPayment.Types.Diamond:
			result = (float)MonoSingleton<NetworkSession>.Instant.Data.Account.Diamond;
			break;
		case ShopPayment.Types.Ruby:
			result = (float)MonoSingleton<NetworkSession>.Instant.Data.Account.Ruby;
			break;
		case ShopPayment.Types.Gold:
			result = MonoSingleton<NetworkSession>.Instant.Data.Account.Gold;
			break;
		case ShopPayment.Types.Friendship:
			result = (float)MonoSingleton<NetworkSession>.Instant.Data.Account.Friendship;
			break;
		}
		return result;
	}

	/// <summary>
	/// With sw true the button is enabled; the optional UIButtonLabelColor gets the same flag, so
	/// the label colours follow the button state.
	/// </summary>
	private void DisableButton(UIImageButton button, bool sw)
	{
		button.isEnabled = sw;
		UIButtonLabelColor component = button.GetComponent<UIButtonLabelColor>();
		if (component != null)
		{
			component.OnDisableColorAll(sw);
		}
	}

	/// <summary>
	/// The manager is notified before deactivation, so its callback runs while this object is still
	/// active.
	/// </summary>
	private void OnPopupClose()
	{
		if (this.manager != null)
		{
			this.manager.NormalBuyPopupClose();
		}
		base.gameObject.SetActive(false);
		MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
	}

	/// <summary>
	/// leftClick is true for the left OK button and false for the right one.
	/// </summary>
	private void OnPopupOK(bool leftClick)
	{
		if (this.manager != null)
		{
			this.manager.NormalBuyPopupOK(leftClick);
		}
		base.gameObject.SetActive(false);
		MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
	}

	/// <summary>
	/// Right OK handler. While rightShortMoney is set, the click opens the mini shop and the popup
	/// stays open; otherwise it confirms with leftClick false.
	/// </summary>
	private void OnPopupOK_1()
	{
		if (this.rightShortMoney)
		{
			this.paymentTypeForDlg = this.rightPaymentTypeForDlg;
			this.OpenMiniShop(this.paymentTypeForDlg);
		}
		else
		{
			this.OnPopupOK(false);
		}
	}

	private void OnPopupOK_2()
	{
		if (this.leftShortMoney)
		{
			this.paymentTypeForDlg = this.leftPaymentTypeForDlg;
			this.OpenMiniShop(this.paymentTypeForDlg);
		}
		else
		{
			this.OnPopupOK(true);
		}
	}

	/// <summary>
	/// Only tabs 3 and 1 open an error dialog, with codes 2 and 4; tab 2 and tab 0 do nothing.
	/// </summary>
	private void OpenMiniShop(int shopTab)
	{
		if (shopTab == 3)
		{
			MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(2);
		}
		else if (shopTab == 1)
		{
			MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(4);
		}
	}

	/// <summary>
	/// Builds a two-button message whose body starts with a line chosen by paymentTypeForDlg (no
	/// extra line for 0). The result is sent by method name to CallBackMsg on this game object.
	/// </summary>
	private void OpenDlgMsg()
	{
		string title = Localization.instance.Get("10139");
		string text = Localization.instance.Get("10166");
		string str = string.Empty;
		if (this.paymentTypeForDlg == 1)
		{
			str = Localization.instance.Get("10320") + "\n";
		}
		else if (this.paymentTypeForDlg == 2)
		{
			str = Localization.instance.Get("10319") + "\n";
		}
		else if (this.paymentTypeForDlg == 3)
		{
			str = Localization.instance.Get("50003") + "\n";
		}
		str += Localization.instance.Get("10321");
		MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(base.gameObject, "CallBackMsg", title, str, MESSAGE_TYPE.TYPE_OK_CANCLE, string.Empty, text);
	}

	/// <summary>
	/// Only MESSAGE_OK does anything: it calls OpenMiniShop for the stored tab. Other events are
	/// ignored.
	/// </summary>
	private void CallBackMsg(DLG_EVENT msg)
	{
		if (msg == DLG_EVENT.MESSAGE_OK)
		{
			this.OpenMiniShop(this.paymentTypeForDlg);
		}
	}
}
