using System;

namespace GooglePlayGames.BasicApi {
	/// <summary>
	/// UI locations. Used by some managers to determine which part of the screen they prefer their UI
	/// flow to be located.
	/// </summary>
	[Obsolete("Will be removed in a future release.")]
	public enum Gravity {
		/// <summary>
		/// Values are explicit and not sequential, so keep each number as it is.
		/// </summary>
		TOP = 0x30,
		BOTTOM = 0x50,
		LEFT = 0x3,
		RIGHT = 0x5,
		CENTER_HORIZONTAL = 0x1,
	};

	[Obsolete("Will be removed in a future release.")]
	public enum VideoCaptureMode {
		File = 0,
		Stream = 1,
		/// <summary>
		/// Unknown is -1, outside the valid values 0 and 1.
		/// </summary>
		Unknown = -1
	};

	[Obsolete("Will be removed in a future release.")]
	public enum VideoCaptureOverlayState {
		/// <summary>
		/// Recording available, waiting for the user to enable.
		/// </summary>
		Shown = 1,
		/// <summary>
		/// Currently recording - recording has started, save stream not yet available.
		/// </summary>
		Started = 2,
		/// <summary>
		/// Currently recording - recording has started, save stream is active.
		/// </summary>
		Stopped = 3,
		/// <summary>
		/// Not Recording
		/// </summary>
		Dismissed = 4,
		/// <summary>
		/// Unknown is -1 and no member is 0, so an unset value matches no state.
		/// </summary>
		Unknown = -1
	};

	/// <summary>
	/// Value of video quality available
	/// </summary>
	[Obsolete("Will be removed in a future release.")]
	public enum VideoQualityLevel {
		/// <summary>
		/// Standard Def, typically 480p
		/// </summary>
		SD = 0,
		/// <summary>
		/// High Def, typically 720p
		/// </summary>
		HD = 1,
		/// <summary>
		/// Extra High Def, typically 1080p
		///Note: In 2.3.0, you might need to check XHD before HD for the best quality (display resolution higher than 720p)
		/// </summary>
		XHD = 2,
		/// <summary>
		/// Full HD, typically 2160p.
		/// </summary>
		FullHD = 3,
		/// <summary>
		/// Unknown is -1; the quality levels rise from SD at 0.
		/// </summary>
		Unknown = -1
	};
}
