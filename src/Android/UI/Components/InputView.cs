/*
 * A text field with an optional title, a password visibility toggle and an error line below. Its
 * content is exposed through Text with PropertyChanged so bindings can read and write it. The view
 * watches its own EditText: every edit goes through OnTextChanged into Text, and setting Text in
 * code writes to the EditText only when the two differ, so the two updates do not loop. Once
 * SetCommand is assigned, each edit whose whole text parses as an int runs that command with the
 * number. MultiLineInputView gets the taller top-aligned layout by overriding SingleLine.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.Common;
using TorbeZo.Core.UI;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core;
using Freed.Core.Commands;
using Freed.Core.Common;
using KeyboardReturnAction = TorbeZo.Core.Common.KeyboardReturnAction;
using LP = Android.Widget.LinearLayout.LayoutParams;

namespace TorbeZo.Android.UI.Components;

internal class MultiLineInputView : InputView
{
    public MultiLineInputView(Context context) : base(context)
    {
    }

    /// <summary>
    /// This is read by the InputView constructor before any constructor body of this class runs, so
    /// it must not depend on instance state.
    /// </summary>
    protected override bool SingleLine => false;
}

internal class InputView : LinearLayout, INotifyPropertyChanged, ITextWatcher
{
    private readonly TitleView _title;
    private readonly EditText _input;
    private readonly FreedImageView _password;
    private readonly TextView _errorText;
    private readonly GradientDrawable _inputBg;
    private FreedCommand _setCommand;
    private bool _secureInput;

    protected virtual bool SingleLine => true;

    /// <summary>
    /// Starts empty and the setter turns null into empty, so Text never returns null.
    /// </summary>
    private string _text = string.Empty;

    public InputView(Context context) : base(context)
    {
        Orientation = Orientation.Vertical;

        _title = ViewBuilder.CreateView<TitleView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
        _title.Visibility = ViewStates.Gone;
        _title.SetMarginBottom(Dimensions.HalfPadding / 2);
        AddView(_title);

        _inputBg = new GradientDrawable();
        _inputBg.SetColor(Colors.White.ToColor());
        _inputBg.SetCornerRadius(Dimensions.CornerRadius);
        _inputBg.SetStroke(1.DpToPx(), Colors.Border.ToColor());

        var inputHolder = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap);
        inputHolder.Background = _inputBg;
        inputHolder.SetGravity(GravityFlags.CenterVertical | GravityFlags.Left);
        AddView(inputHolder);

        // A width of 0 plus weight 1 lets the field take whatever width the password icon leaves
        // in the holder.
        _input = ViewBuilder.CreateView<EditText>(context, 0, SingleLine ? Dimensions.ButtonHeight : Dimensions.MultiLineInputHeight);
        _input.Background = null;
        _input.SetSize(Fonts.P1FontSize);
        _input.SetFont(Fonts.RegularFont.ToFont());
        _input.SetTextColor(Colors.Black.ToColor());
        _input.SetHintTextColor(Colors.InputPlaceholderColor.ToColor());
        _input.SetPadding(10.DpToPx(), SingleLine ? 0 : Dimensions.HalfPadding, 10.DpToPx(), 0);
        _input.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
        _input.SetMaxLines(1);
        _input.SetSingleLine(SingleLine);
        _input.Gravity = GravityFlags.Left | (SingleLine ? GravityFlags.Center : GravityFlags.Top);
        // Registers this view as the text watcher, which keeps _text in step with typing through
        // OnTextChanged.
        _input.AddTextChangedListener(this);
        inputHolder.AddView(_input);
        _input.SetWeight(1);

        _password = ViewBuilder.CreateView<FreedImageView>(context, Dimensions.IconSize24);
        _password.SetMarginRight(Dimensions.HalfPadding);
        _password.Visibility = ViewStates.Gone;
        _password.Image = Images.IconShowPassword;
        // Detaching first ensures only one toggle handler is attached.
        _password.Click -= OnPasswordClick;
        _password.Click += OnPasswordClick;
        inputHolder.AddView(_password);

        _errorText = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        _errorText.SetTextColor(Colors.Red.ToColor());
        _errorText.SetFont(Fonts.BoldFont.ToFont());
        _errorText.SetSize(Fonts.P1FontSize);
        _errorText.Visibility = ViewStates.Gone;
        AddView(_errorText);
    }

    public FreedCommand SetCommand
    {
        get => _setCommand;
        // Any assignment, including null, switches to an orange border, centered text and the Done
        // return key.
        set
        {
            _setCommand = value;
            _inputBg.SetStroke(1.DpToPx(), Colors.Orange.ToColor());
            _input.Gravity = GravityFlags.CenterVertical | GravityFlags.Center;
            Action = KeyboardReturnAction.Done;
        }
    }

    public string ErrorText
    {
        set
        {
            _errorText.Text = value;
            _errorText.Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
            // A red border while an error is shown; clearing the error restores the normal border
            // color and replaces any orange border from SetCommand.
            _inputBg.SetStroke(1.DpToPx(), (string.IsNullOrEmpty(value) ? Colors.Border : Colors.Red).ToColor());
        }
    }

    private bool ShowPassword { get; set; }

    /// <summary>
    /// Each click flips between showing plain text with sentence capitalization and masked password
    /// input without suggestions. The cursor is then placed at the end of the text.
    /// </summary>
    private void OnPasswordClick(object sender, EventArgs e)
    {
        ShowPassword = !ShowPassword;
        _password.Image = ShowPassword ? Images.IconHidePassword : Images.IconShowPassword;
        _input.TransformationMethod = ShowPassword ? null : new PasswordTransformationMethod();
        _input.InputType = ShowPassword ? InputTypes.TextFlagCapSentences | InputTypes.ClassText : InputTypes.TextFlagNoSuggestions | InputTypes.TextVariationPassword | InputTypes.ClassText;
        _input.SetSelection(_input?.Text?.Length ?? 0);
    }

    public string Title
    {
        set
        {
            _title.Text = value;
            _title.Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
        }
    }

    public string Text
    {
        get => _text;
        set
        {
            if (value == null) value = string.Empty;
            _text = value;
            // When the change came from typing, the EditText already matches, so writing is
            // skipped; this avoids a second change event and a jump of the cursor.
            if (_input.Text != _text)
            {
                _input.Text = _text;
                _input.SetSelection(_text.Length);
            }

            // Raised on every assignment, even when the value did not change.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
        }
    }

    public bool SecureInput
    {
        get => _secureInput;
        set
        {
            _secureInput = value;
            _password.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            _input.TransformationMethod = value ? new PasswordTransformationMethod() : null;
            // Secure input masks characters through the TransformationMethod and turns off
            // suggestions, without the password input variation.
            _input.InputType = value ? InputTypes.TextFlagNoSuggestions | InputTypes.ClassText : InputTypes.TextFlagCapSentences | InputTypes.ClassText;
            _input.SetSelection(_input.Text?.Length ?? 0);
        }
    }

    public string Hint
    {
        set => _input.Hint = value;
    }

    public KeyboardType KeyboardType
    {
        set
        {
            switch (value)
            {
                case KeyboardType.Number:
                    _input.InputType = InputTypes.ClassNumber;
                    break;
                case KeyboardType.Decimal:
                    _input.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                    break;
                case KeyboardType.Phone:
                    _input.InputType = InputTypes.ClassPhone;
                    break;
                case KeyboardType.Email:
                    _input.InputType = InputTypes.TextVariationEmailAddress | InputTypes.ClassText;
                    break;
                case KeyboardType.Password:
                    _input.InputType = InputTypes.TextFlagNoSuggestions | InputTypes.TextVariationPassword | InputTypes.ClassText;
                    break;
                // For other types, a single-line non-secure field gets sentence capitalization and
                // a multi-line field gets the multi-line flag. A single-line secure field keeps
                // the InputType that SecureInput set.
                default:
                    if (!SecureInput && SingleLine)
                    {
                        _input.InputType = InputTypes.TextFlagCapSentences | InputTypes.ClassText;
                    }
                    else if (!SingleLine)
                    {
                        _input.InputType = InputTypes.TextFlagMultiLine | InputTypes.ClassText;
                    }

                    break;
            }
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Text has already been updated by OnTextChanged for this edit. "42" runs the command with 42,
    /// while "4.2", "" or "abc" run nothing.
    /// </summary>
    public void AfterTextChanged(IEditable s)
    {
        if (SetCommand == null) return;

        if (int.TryParse(Text, out var number))
        {
            SetCommand?.Execute(number);
        }
    }

    public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
    {
    }

    public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
    {
        // Skips the update when Text already holds this content, for example right after a
        // programmatic Text assignment.
        if (s?.ToString() == Text) return;

        Text = s?.ToString() ?? string.Empty;
    }

    public KeyboardReturnAction Action
    {
        set
        {
            // Other values leave ImeOptions as they were.
            switch (value)
            {
                case KeyboardReturnAction.Done:
                    _input.ImeOptions = ImeAction.Done;
                    break;
                case KeyboardReturnAction.Next:
                    _input.ImeOptions = ImeAction.Next;
                    break;
            }
        }
    }
}
