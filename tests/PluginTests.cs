// C1 to C4 and P1: the effect helpers and the Play Games plugin pieces.
using System.Reflection;
using UnityEngine;
using GooglePlayGames.BasicApi;
using Xunit;

namespace Tests
{
	public class PluginTests
	{
		[Fact]
		public void AutoDestructShurikenDeactivatesOrDestroysOnceItsParticlesAreDead()
		{
			// Stage.New resets the engine and reloads PlayerPrefs, so each test starts without
			// objects left by another.
			Stage.New();
			GameObject destroyed = Stage.Make("Destroyed", typeof(CFX_AutoDestructShuriken));
			GameObject deactivated = Stage.Make("Deactivated", typeof(CFX_AutoDestructShuriken));
			deactivated.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
			// A duration of 2 against steps of 1.2 seconds means alive at 1.2 and inactive by 2.4,
			// while the default-duration object is expected gone after the first step.
			deactivated.GetComponent<ParticleSystem>().duration = 2;
			Stage.Wait(1.2f);
			Assert.True(destroyed == null);
			Assert.True(deactivated.activeSelf);
			Stage.Wait(1.2f);
			Assert.False(deactivated.activeSelf);
			// Reactivating must start a fresh wait: active again at 1.2 seconds, inactive again at
			// 2.4.
			deactivated.SetActive(true);
			Stage.Wait(1.2f);
			Assert.True(deactivated.activeSelf);
			Stage.Wait(1.2f);
			Assert.False(deactivated.activeSelf);
		}

		[Fact]
		public void AutodestructWhenNoChildrenWaitsForTheLastChild()
		{
			Stage.New();
			GameObject parent = Stage.Make("Parent", typeof(CFX_AutodestructWhenNoChildren));
			GameObject child = Stage.Make("Child");
			child.transform.parent = parent.transform;
			Stage.Wait(0.1f);
			Assert.True(parent != null);
			// Destroying the only child is expected to remove the parent within the next 0.1
			// seconds.
			Object.Destroy(child);
			Stage.Wait(0.1f);
			Assert.True(parent == null);
		}

		[Fact]
		public void ShurikenThreadFixRestartsTheSystemsAFrameLater()
		{
			Stage.New();
			GameObject g = Stage.Make("Effect", typeof(ParticleSystem));
			GameObject child = Stage.Make("Child", typeof(ParticleSystem));
			child.transform.parent = g.transform;
			Stage.Wait(0.5f);
			// Added after half a second, the root is expected not alive on the same step, its
			// child playing 0.02 seconds later, and the root alive again after 0.9 more.
			g.AddComponent<CFX_ShurikenThreadFix>();
			Assert.False(g.GetComponent<ParticleSystem>().IsAlive(true));
			Stage.Wait(0.02f);
			Assert.True(child.GetComponent<ParticleSystem>().isPlaying);
			Stage.Wait(0.9f);
			Assert.True(g.GetComponent<ParticleSystem>().IsAlive(true));
		}

		[Fact]
		public void InspectorHelpUnlockCommandClearsLocked()
		{
			Stage.New();
			CFX_InspectorHelp help = Stage.Make("Help", typeof(CFX_InspectorHelp)).GetComponent<CFX_InspectorHelp>();
			help.Locked = true;
			// Unlock is private, so it is found by reflection; a rename makes GetMethod return
			// null and Invoke throw.
			MethodInfo unlock = typeof(CFX_InspectorHelp).GetMethod("Unlock", BindingFlags.Instance | BindingFlags.NonPublic);
			unlock.Invoke(help, null);
			Assert.False(help.Locked);
		}

		[Fact]
		public void StatusIsSuccessOnlyAboveZero()
		{
			Assert.True(CommonTypesUtil.StatusIsSuccess(ResponseStatus.Success));
			Assert.False(CommonTypesUtil.StatusIsSuccess(ResponseStatus.NotAuthorized));
		}
	}
}
