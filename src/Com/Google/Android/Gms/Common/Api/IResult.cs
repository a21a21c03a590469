using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// A Java-style interface, so members such as getStatus keep Java casing.
	/// </summary>
	public interface Result
	{
		/**
		* Returns the {@link Status status} of the operation. If a listener was provided when
		* initiating the operation it will also be notified with the same result. It is important that
		* resources are properly cleaned up when not in use, so please follow the guide for your
		* particular result type.
		*
		* @see Releasable#release()
		*/
		Status getStatus();
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	   /// <summary>
	   /// R is limited to Result, so every callback result exposes getStatus.
	   /// </summary>
	   public interface ResultCallback<R> where R : Result
	{
		/**
		* Called when the result is ready.
		*
		* @param arg_Result_1 the return result object of the finished task.
		*/
		void onResult(R arg_Result_1);
	}
}
