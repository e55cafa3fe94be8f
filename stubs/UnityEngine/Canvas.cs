// Stand-in for UnityEngine.Canvas, CanvasGroup, CanvasRenderer, Renderer, TrailRenderer and ParticleSystem (Unity engine): they hold and report their settings; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
        public Camera worldCamera;

        // Layout and graphic rebuilds subscribe here (the UI stand-in); raised by ForceUpdateCanvases.
        internal static event Action willRenderCanvases;

        /// <summary>
        /// Unity also raises this every frame before rendering; here only this call raises it.
        /// </summary>
        public static void ForceUpdateCanvases() { willRenderCanvases?.Invoke(); }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public sealed class CanvasRenderer : Component
    {
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    public sealed class ParticleSystem : Component
    {
        float _shapeRadius = 1f;
        MinMaxCurve _startRotationZ;
        MinMaxGradient _colorOverLifetime = new MinMaxGradient(Color.white);

        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set, as there is no Stop; in Unity it turns false when a
        /// non-looping system finishes or is stopped.
        /// </summary>
        public void Play() { isPlaying = true; }

        // Modules are views: setting a property on a copy changes the particle system, as in Unity.
        public MainModule main { get { return new MainModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public MinMaxCurve startRotationZ { get { return _ps._startRotationZ; } set { _ps._startRotationZ = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem _ps;
            internal ShapeModule(ParticleSystem ps) { _ps = ps; }
            public float radius { get { return _ps._shapeRadius; } set { _ps._shapeRadius = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem _ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { _ps = ps; }
            public MinMaxGradient color { get { return _ps._colorOverLifetime; } set { _ps._colorOverLifetime = value; } }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}
