// The project's scripts on the engine stand-in: a UI panel's transition, the state manager's
// scene loading and the singletons it keeps.
using UnityEngine;
using UnityEngine.SceneManagement;
using Base;
using Game;
using Xunit;

namespace Tests
{
	public class EngineTests
	{
		[Fact]
		public void APanelFadesOutOverItsTimeAndEndsInactive()
		{
			Stage.New();
			Stage.Make("Main Camera", typeof(Camera)).tag = "MainCamera";
			GameObject panel = Stage.Make("Panel", typeof(RectTransform), typeof(BaseTransitionUI));
			Stage.Wait(0.1f);
			panel.GetComponent<BaseTransitionUI>().StartTransitionOut();
			Stage.Wait(0.25f);
			Assert.InRange(panel.GetComponent<CanvasGroup>().alpha, 0.2f, 0.8f);
			Assert.True(panel.activeSelf);
			Stage.Wait(0.3f);
			Assert.False(panel.activeSelf);
			Assert.Equal(1, panel.GetComponent<CanvasGroup>().alpha);
		}

		[Fact]
		public void LoadSceneWaitsItsMinimumTimeAndKeepsOneInstanceOfEachSingleton()
		{
			Stage.New();
			SceneManager.Register("A", () => { new GameObject("StateManager").AddComponent<StateManager>(); new GameObject("Thing"); });
			SceneManager.Register("B", () => new GameObject("StateManager").AddComponent<StateManager>());
			SceneManager.LoadScene("A");
			Stage.Wait(0.1f);
			StateManager first = StateManager.instance;
			first.LoadScene("B", true, false, null, 0, 1, false);
			Stage.Wait(0.9f);
			Assert.Equal("A", SceneManager.GetActiveScene().name);
			Stage.Wait(0.3f);
			Assert.Equal("B", SceneManager.GetActiveScene().name);
			Assert.DoesNotContain(GameObject.FindObjectsOfType<GameObject>(), g => g.name == "Thing");
			Stage.Wait(0.1f);
			Assert.Single(GameObject.FindObjectsOfType<StateManager>());
			Assert.Same(first, StateManager.instance);
		}
	}
}
