// Stand-in for the XInput game-pad library (XInputDotNetPure): no pad until the host plugs one in;
// vibration levels are kept and printed.
using System;

namespace XInputDotNetPure {
	public enum PlayerIndex { One, Two, Three, Four }

	public struct GamePadState {
		public bool IsConnected { get; internal set; }
	}

	public static class GamePad {
		static readonly bool[] connected = new bool[4];
		static readonly float[,] vibration = new float[4, 2];

		public static GamePadState GetState(PlayerIndex playerIndex) {
			return new GamePadState { IsConnected = connected[(int)playerIndex] };
		}

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) {
			vibration[(int)playerIndex, 0] = leftMotor;
			vibration[(int)playerIndex, 1] = rightMotor;
			Console.WriteLine("[GamePad] " + playerIndex + " vibration " + leftMotor + " " + rightMotor);
		}

		// The host's part: plug a pad in or pull it out, and read what it was told.
		public static void SetConnected(PlayerIndex playerIndex, bool isConnected) { connected[(int)playerIndex] = isConnected; }
		public static float GetVibration(PlayerIndex playerIndex) { return Math.Max(vibration[(int)playerIndex, 0], vibration[(int)playerIndex, 1]); }
	}
}
