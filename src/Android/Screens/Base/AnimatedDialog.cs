/*
 * Slides the dialog's content up from below the screen when the dialog starts, and slides it back
 * down before dismissing it. CreateView builds a full-size transparent RelativeLayout, lets the
 * subclass fill it through CreateUI and then Bind, and places it one screen height down. OnStart
 * runs a 250 ms linear ValueAnimator from the screen height to 0. Close and the back key run the
 * same animation in reverse. OnAnimationEnd calls the base Dismiss only when _closing is set.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.ViewModels;

namespace TorbeZo.Android.Screens.Base;

internal abstract class AnimatedDialog<TViewModel>
	: Freed.Android.Base.Mvx.Dialogs.BaseDialogFragment<TViewModel>
		, IDialogInterfaceOnKeyListener
		, ValueAnimator.IAnimatorUpdateListener
		, Animator.IAnimatorListener
	where TViewModel : ViewModel
{
	private ValueAnimator? _animator;
	private bool _closing;

	private bool _animating;

	protected RelativeLayout? Content;

	public abstract void Bind();

	public abstract void CreateUI(Context context);

	protected virtual bool Transparent => false;

	protected override void CreateView(RelativeLayout? view)
	{
		var context = view!.Context;
		Dialog?.Window?.SetFlags(WindowManagerFlags.DimBehind, WindowManagerFlags.DimBehind);

		Content = ViewBuilder.CreateView<RelativeLayout>(context!, ViewBuilder.Match, ViewBuilder.Match);
		Content.SetBackgroundColor(Color.Transparent);
		Content.SetGravity(GravityFlags.CenterHorizontal | GravityFlags.CenterVertical);

		CreateUI(context!);

		view.AddView(Content);
		// Starting one screen height down keeps the content out of view until ShowDialog animates
		// it to 0.
		Content.TranslationY = ScreenUtils.GetScreenHeight();

		Bind();

		// catch close by back button
		Dialog?.SetOnKeyListener(this);
	}

	public void OnAnimationCancel(Animator? animation)
	{
		
	}

	public void OnAnimationEnd(Animator? animation)
	{
		_animating = false;
		// When an opening animation ends, _closing is false, so the dialog stays open.
		if (!_closing) return;

		_closing = false;
		base.Dismiss();
	}

	public void OnAnimationRepeat(Animator? animation)
	{
		
	}

	public void OnAnimationStart(Animator? animation)
	{
		
	}

	public void OnAnimationUpdate(ValueAnimator? animation)
	{
		if (Content == null || animation!.AnimatedValue == null) return;

		// The animator yields boxed ints, so halfway through a 2000 px slide this sets about 1000.
		Content!.TranslationY = (int)animation!.AnimatedValue!;
	}

	private void ShowDialog() => AnimateDialog(
			ScreenUtils.GetScreenHeight(),
			0
		);

	public override void OnStart()
	{
		base.OnStart();
		ShowDialog();
	}

	private void HideDialog() => AnimateDialog(
		0,
		ScreenUtils.GetScreenHeight()
	);

	private void AnimateDialog(int from, int to, int delay = 0)
	{
		// While one animation runs, any further request is ignored.
		if (_animating) return;
		_animating = true;

		_animator = ValueAnimator.OfInt(new[] { from, to });
		if (_animator == null) return;

		_animator.SetDuration(250);
		_animator.StartDelay = delay;
		_animator.SetInterpolator(new global::Android.Views.Animations.LinearInterpolator());
		_animator.AddUpdateListener(this);
		_animator.AddListener(this);
		_animator.Start();
	}

	public void Close()
	{
		if (_closing) return;
		_closing = true;
		HideDialog();
	}

	public bool OnKey(IDialogInterface? dialog, [GeneratedEnum] Keycode keyCode, KeyEvent? e)
	{
		if (keyCode == Keycode.Back)
		{
			Close();
			// Returning true consumes the back key, so the default dismissal does not skip the
			// slide-out.
			return true;
		}

		return false;
	}
}
