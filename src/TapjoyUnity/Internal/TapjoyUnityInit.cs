/*
 * Connects the Tapjoy SDK's internal layer to Unity once per process. The first Awake installs the
 * Android API binding and forwards Unity's scene events. It also supplies, through
 * UnityDependency, the functions the SDK uses to query scenes and serialise JSON.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace TapjoyUnity.Internal
{
	public sealed class TapjoyUnityInit : MonoBehaviour
	{
		private static bool initialized;

		private void Awake()
		{
			// The static flag makes every later instance skip registration, so the scene handlers
			// are never added twice.
			if (initialized)
			{
				return;
			}
			initialized = true;
			ApiBindingAndroid.Install();
			SceneManager.activeSceneChanged += delegate(Scene oldScene, Scene newScene)
			{
				UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
			};
			SceneManager.sceneLoaded += delegate(Scene scene, LoadSceneMode mode)
			{
				UnityDependency.OnSceneLoaded(Wrap(scene), (int)mode);
			};
			SceneManager.sceneUnloaded += delegate(Scene scene)
			{
				UnityDependency.OnSceneUnloaded(Wrap(scene));
			};
			UnityDependency.sceneCount = () => SceneManager.sceneCount;
			UnityDependency.GetActiveScene = () => Wrap(SceneManager.GetActiveScene());
			UnityDependency.GetSceneAt = (int index) => Wrap(SceneManager.GetSceneAt(index));
			UnityDependency.ToJson = JsonUtility.ToJson;
		}

		[SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
		private static UnityCompat.SceneCompat Wrap(Scene scene)
		{
			// Copies the scene handle, its validity, build index, name and path into the SDK's own
			// scene type.
			return new UnityCompat.SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
		}
	}
}
