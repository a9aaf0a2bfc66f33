namespace AnimationOrTween
{	
	/// <summary>
	/// This enum is used with UIPlayAnimation, UIPlayTween, and UIPlaySound. It's used to specify when should these components be activated.
	/// </summary>
	
	public enum Trigger
	{
		/// <summary>
		/// Listen for OnClick() events. OnClick() event is sent after "click" and "double click" events.
		/// </summary>
		OnClick,

		/// <summary>
		/// Listen for OnHover() events.
		/// </summary>
		OnHover,

		/// <summary>
		/// Listen for OnPress() events.
		/// </summary>
		OnPress,

		/// <summary>
		/// Listen for OnHover(true) events.
		/// </summary>
		OnHoverTrue,

		/// <summary>
		/// Listen for OnHover(false) events.
		/// </summary>
		OnHoverFalse,

		/// <summary>
		/// Listen for OnPress(true) events.
		/// </summary>
		OnPressTrue,

		/// <summary>
		/// Listen for OnPress(false) events.
		/// </summary>
		OnPressFalse,

		/// <summary>
		/// Listen for OnActivate() events.
		/// </summary>
		OnActivate,

		/// <summary>
		/// Listen for OnActivate(true) events. Corresponds to the checkmark state on elements that can be checked off.
		/// </summary>
		OnActivateTrue,

		/// <summary>
		/// Listen for OnActivate(false) events. Corresponds to the checkmark state on elements that can be checked off.
		/// </summary>
		OnActivateFalse,

		/// <summary>
		/// Listen for OnDoubleClick() events.
		/// </summary>
		OnDoubleClick,

		/// <summary>
		/// Listen for OnSelect() events. Fires when an element gets selected -- such as via the input field.
		/// </summary>
		OnSelect,

		/// <summary>
		/// Listen for OnSelect(true) events. Fires when an element gets selected -- such as via the input field.
		/// </summary>
		OnSelectTrue,

		/// <summary>
		/// Listen for OnSelect(false) events. Fires when an element gets selected -- such as via the input field.
		/// </summary>
		OnSelectFalse,
	}

	/// <summary>
	/// Determines what to do when the play conditions indicate that the tween should be enabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Don't do anything if the tween is disabled.
		/// </summary>

		DoNothing,

		/// <summary>
		/// Tween will be enabled before it's played.
		/// </summary>

		EnableThenPlay,

		/// <summary>
		/// Even if the tween is disabled, the play conditions may still be processed while disabled.
		/// </summary>

		IgnoreDisabledState,
	}

	/// <summary>
	/// Determines what to do when the play conditions indicate that the tween should be disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Don't do anything.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Tween will be disabled after playback finishes, provided playback went in the forward direction.
		/// </summary>

		DisableAfterForward = 1,

		/// <summary>
		/// Tween will be disabled after playback finishes, provided playback went in the reverse direction.
		/// </summary>

		DisableAfterReverse = -1,
	}

	/// <summary>
	/// Determines which direction the method should play in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Play backwards.
		/// </summary>

		Reverse = -1,

		/// <summary>
		/// Play in the forward direction if the tween is currently at the start. Play in the reverse direction if the tween is currently at the end.
		/// </summary>

		Toggle = 0,

		/// <summary>
		/// Play forwards.
		/// </summary>

		Forward = 1,
	}
}
