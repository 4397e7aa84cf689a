using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
namespace UnityEngine {
public class Object {
	public string name { get; set; }
	public int GetInstanceID() { return default(int); }
	public static implicit operator bool(Object exists) { return default(bool); }
	public static bool operator ==(Object x, Object y) { return default(bool); }
	public static bool operator !=(Object x, Object y) { return default(bool); }
	public static Object Instantiate(Object original) { return default(Object); }
	public static void Destroy(Object obj) { }
	public static void DestroyImmediate(Object obj) { }
	public static void DontDestroyOnLoad(Object target) { }
	public static T FindObjectOfType<T>() where T : Object { return default(T); }
	public static T[] FindObjectsOfType<T>() where T : Object { return default(T[]); }
}
public class Component : Object {
	public Transform transform { get; set; }
	public GameObject gameObject { get; set; }
	public T GetComponent<T>() { return default(T); }
	public T GetComponentInChildren<T>() { return default(T); }
	public T[] GetComponentsInChildren<T>() { return default(T[]); }
	public T GetComponentInParent<T>() { return default(T); }
}
public class Behaviour : Component {
	public bool enabled { get; set; }
}
public class MonoBehaviour : Behaviour {
	public Coroutine StartCoroutine(IEnumerator routine) { return default(Coroutine); }
}
public sealed class GameObject : Object {
	public GameObject() { }
	public Transform transform { get; set; }
	public bool activeInHierarchy { get; set; }
	public void SetActive(bool value) { }
	public T GetComponent<T>() { return default(T); }
	public T GetComponentInChildren<T>() { return default(T); }
	public T GetComponentInChildren<T>(bool includeInactive) { return default(T); }
	public T[] GetComponentsInChildren<T>() { return default(T[]); }
	public T AddComponent<T>() where T : Component { return default(T); }
	public void SendMessage(string methodName, object value) { }
}
public class Transform : Component {
	public Vector3 position { get; set; }
	public Vector3 localPosition { get; set; }
	public Quaternion rotation { get; set; }
	public Quaternion localRotation { get; set; }
	public Vector3 localScale { get; set; }
	public Transform parent { get; set; }
	public Transform Find(string n) { return default(Transform); }
	public Transform GetChild(int index) { return default(Transform); }
	public Vector3 InverseTransformPoint(Vector3 position) { return default(Vector3); }
	public Vector3 TransformPoint(Vector3 position) { return default(Vector3); }
	public void Rotate(Vector3 eulers) { }
	public void Translate(Vector3 translation) { }
}
public class Renderer : Component {
	public bool enabled { get; set; }
	public Bounds bounds { get; set; }
	public Material[] materials { get; set; }
}
public class MeshRenderer : Renderer {

}
public sealed class MeshFilter : Component {
	public Mesh sharedMesh { get; set; }
}
public sealed class Mesh : Object {

}
public class Material : Object {

}
public sealed class Font : Object {

}
public class Texture : Object {

}
public class RenderTexture : Texture {

}
public sealed class TextMesh : Component {
	public string text { get; set; }
	public int fontSize { get; set; }
	public Font font { get; set; }
	public float characterSize { get; set; }
	public TextAnchor anchor { get; set; }
	public TextAlignment alignment { get; set; }
	public float lineSpacing { get; set; }
	public FontStyle fontStyle { get; set; }
	public Color color { get; set; }
}
public enum TextAnchor { None }
public enum TextAlignment { Left, Center, Right }
public enum FontStyle { Normal }
public class Collider2D : Behaviour {

}
public sealed class ParticleSystem : Component {
	public Color startColor { get; set; }
}
public sealed class Camera : Behaviour {
	public int pixelWidth { get; set; }
	public int pixelHeight { get; set; }
}
public sealed class Graphics {
	public static void Blit(Texture source, RenderTexture dest, Material mat) { }
}
public class AsyncOperation {

}
public class ResourceRequest : AsyncOperation {

}
public static class Resources {
	public static Object Load(string path) { return default(Object); }
	public static AsyncOperation UnloadUnusedAssets() { return default(AsyncOperation); }
	public static T GetBuiltinResource<T>(string path) where T : Object { return default(T); }
}
public class YieldInstruction {

}
public sealed class WaitForEndOfFrame : YieldInstruction {

}
public sealed class Coroutine : YieldInstruction {

}
public sealed class SerializeField : Attribute {

}
public sealed class RangeAttribute : Attribute {
	public RangeAttribute(float min, float max) { }
}
public static class Debug {
	public static void Log(object message) { }
	public static void LogError(object message) { }
	public static void LogWarning(object message) { }
}
public static class Time {
	public static float time { get; set; }
	public static float deltaTime { get; set; }
	public static float smoothDeltaTime { get; set; }
}
public static class Random {
	public static float value { get; set; }
	public static int Range(int min, int max) { return default(int); }
	public static float Range(float min, float max) { return default(float); }
}
public struct Mathf {
	public static float Min(float a, float b) { return default(float); }
	public static int Min(int a, int b) { return default(int); }
	public static float Max(float a, float b) { return default(float); }
	public static int Max(int a, int b) { return default(int); }
	public static float Sqrt(float f) { return default(float); }
	public static float Atan2(float y, float x) { return default(float); }
	public static float Cos(float f) { return default(float); }
	public static float Sin(float f) { return default(float); }
	public static float Abs(float f) { return default(float); }
	public static int RoundToInt(float f) { return default(int); }
	public static int CeilToInt(float f) { return default(int); }
	public static float Lerp(float a, float b, float t) { return default(float); }
}
public struct Vector2 {
	public float x;
	public float y;
	public Vector2(float x, float y) { }
	public Vector2 normalized { get { return this; } }
	public float magnitude { get; set; }
	public float sqrMagnitude { get; set; }
	public static Vector2 operator +(Vector2 a, Vector2 b) { return default(Vector2); }
	public static Vector2 operator -(Vector2 a, Vector2 b) { return default(Vector2); }
	public static implicit operator Vector2(Vector3 v) { return default(Vector2); }
	public static implicit operator Vector3(Vector2 v) { return default(Vector3); }
}
public struct Vector3 {
	public float x;
	public float y;
	public float z;
	public Vector3(float x, float y, float z) { }
	public Vector3(float x, float y) { }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return default(Vector3); }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return default(Vector3); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return default(Vector3); }
	public static Vector3 operator *(Vector3 a, float d) { return default(Vector3); }
}
public struct Quaternion {
	public Quaternion(float x, float y, float z, float w) { }
	public Vector3 eulerAngles { get; set; }
	public static Quaternion Euler(float x, float y, float z) { return default(Quaternion); }
	public static Quaternion Euler(Vector3 euler) { return default(Quaternion); }
	public static Vector3 operator *(Quaternion rotation, Vector3 point) { return default(Vector3); }
	public static bool operator ==(Quaternion a, Quaternion b) { return default(bool); }
	public static bool operator !=(Quaternion a, Quaternion b) { return default(bool); }
}
public struct Color {
	public float r;
	public float g;
	public float b;
	public float a;
	public Color(float r, float g, float b, float a) { }
	public static Color white { get; set; }
}
public struct Bounds {
	public Bounds(Vector3 center, Vector3 size) { }
	public Vector3 center { get; set; }
	public Vector3 extents { get; set; }
	public Vector3 min { get; set; }
	public Vector3 max { get; set; }
	public static bool operator ==(Bounds lhs, Bounds rhs) { return default(bool); }
	public static bool operator !=(Bounds lhs, Bounds rhs) { return default(bool); }
}
public static class Social {
	public static ISocialPlatform Active { get; set; }
}
}
namespace UnityEngine.SocialPlatforms {
public interface ISocialPlatform {
	ILocalUser localUser { get; }
	void ReportScore(long score, string board, Action<bool> callback);
}
public interface ILocalUser {
	bool authenticated { get; }
}
}
namespace UnityEngine.SceneManagement {
public static class SceneManager {
	public static void LoadScene(string sceneName) { }
}
}
namespace Vectrosity { }
namespace Stores { }
namespace tk2dRuntime.TileMap { }
