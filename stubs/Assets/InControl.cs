// Stand-in for the InControl input asset (namespace InControl): player actions read UnityEngine.Input
// through their bindings; plain C#, no engine. There is no gamepad here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// Keyboard keys; each is read as the UnityEngine.KeyCode of the same name.
    /// </summary>
    public enum Key
    {
        A, D, Q, R, S, W,
        Alpha1, Alpha4,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        Space, KeypadPlus, KeypadMinus
    }

    /// <summary>
    /// Mouse buttons, read as Unity mouse buttons 0 and 1.
    /// </summary>
    public enum Mouse
    {
        LeftButton,
        RightButton
    }

    /// <summary>
    /// Controls of a gamepad.
    /// </summary>
    public enum InputControlType
    {
        LeftStickUp,
        LeftStickDown,
        LeftStickLeft,
        LeftStickRight
    }

    /// <summary>
    /// A gamepad. None can be attached here: a device has no controls to read.
    /// </summary>
    public class InputDevice
    {
    }

    /// <summary>
    /// One input read as a value from 0 to 1, and as pressed or not.
    /// </summary>
    public abstract class OneAxisInputControl
    {
        internal abstract float Value { get; }

        public bool IsPressed
        {
            get { return Value > 0f; }
        }

        /// <summary>
        /// Pressed this frame and not the frame before.
        /// </summary>
        public abstract bool WasPressed { get; }

        public static implicit operator bool(OneAxisInputControl instance)
        {
            return instance != null && instance.IsPressed;
        }
    }

    /// <summary>
    /// A named action of a player, pressed while any of its bindings is.
    /// </summary>
    public class PlayerAction : OneAxisInputControl
    {
        private readonly List<Binding> bindings = new List<Binding>();

        internal PlayerAction()
        {
        }

        public void AddDefaultBinding(Key key)
        {
            Add(new Binding { key = (KeyCode)Enum.Parse(typeof(KeyCode), key.ToString()) });
        }

        public void AddDefaultBinding(Mouse control)
        {
            Add(new Binding { mouseButton = (int)control });
        }

        public void AddDefaultBinding(InputControlType control)
        {
            Add(new Binding { control = control });
        }

        internal override float Value
        {
            get { return bindings.Exists(b => b.IsHeld()) ? 1f : 0f; }
        }

        /// <summary>
        /// True when a binding went down this frame while none was held from the frame before.
        /// </summary>
        public override bool WasPressed
        {
            get { return bindings.Exists(b => b.WentDown()) && !bindings.Exists(b => b.IsHeld() && !b.WentDown()); }
        }

        private void Add(Binding binding)
        {
            if (!bindings.Exists(b => b.key == binding.key && b.mouseButton == binding.mouseButton && b.control == binding.control))
            {
                bindings.Add(binding);
            }
        }

        /// <summary>
        /// One key, mouse button or gamepad control. A gamepad control reads nothing: without a
        /// device there is none, and no device here has controls.
        /// </summary>
        private class Binding
        {
            public KeyCode? key;
            public int mouseButton = -1;
            public InputControlType? control;

            public bool IsHeld()
            {
                if (key.HasValue) return Input.GetKey(key.Value);
                if (mouseButton >= 0) return Input.GetMouseButton(mouseButton);
                return false;
            }

            public bool WentDown()
            {
                if (key.HasValue) return Input.GetKeyDown(key.Value);
                if (mouseButton >= 0) return Input.GetMouseButtonDown(mouseButton);
                return false;
            }
        }
    }

    /// <summary>
    /// Two axes read as a pair, e.g. movement.
    /// </summary>
    public abstract class TwoAxisInputControl
    {
        public abstract float X { get; }
        public abstract float Y { get; }
    }

    /// <summary>
    /// Two axes made from four actions: X = positive X - negative X, Y likewise.
    /// </summary>
    public class PlayerTwoAxisAction : TwoAxisInputControl
    {
        private readonly PlayerAction negativeX, positiveX, negativeY, positiveY;

        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            this.negativeX = negativeX;
            this.positiveX = positiveX;
            this.negativeY = negativeY;
            this.positiveY = positiveY;
        }

        public override float X
        {
            get { return positiveX.Value - negativeX.Value; }
        }

        public override float Y
        {
            get { return positiveY.Value - negativeY.Value; }
        }
    }

    /// <summary>
    /// The actions of one player. A null Device means the player uses keyboard and mouse.
    /// </summary>
    public class PlayerActionSet
    {
        public InputDevice Device { get; }

        protected PlayerAction CreatePlayerAction(string name)
        {
            return new PlayerAction();
        }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
        }
    }
}
