/*
 * Stand-in for Unity's rendering and physics types. Rendering is not rebuilt: Camera, renderers and
 * materials only hold the values that the code sets. Colliders have axis-aligned bounds, and
 * Physics.SphereCastAll finds the colliders on the masked layers that a swept sphere touches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public int cullingMask = -1;
        public RenderTexture targetTexture;
        public float orthographicSize = 5;

        public static Camera main => Motor.vivos.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] private bool _instanciado;

        /// <summary>The first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!_instanciado)
                {
                    sharedMaterial = new Material(sharedMaterial ?? new Material(Shader.Find("Standard")));
                    _instanciado = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                _instanciado = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            get
            {
                Vector3 e = transform.lossyScale;
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(center, e), Vector3.Scale(size, new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z))));
            }
        }
    }

    public class BoxCollider : Collider { }
    public class Rigidbody : Component { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class LayerMask
    {
        private static readonly Dictionary<string, int> _camadas = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "EcraJogo1", 8 }, { "Cenario", 9 }, { "EcraJogo2", 10 },
        };

        internal static void DefinirCamada(string nome, int camada) => _camadas[nome] = camada;
        public static int NameToLayer(string layerName) => _camadas.TryGetValue(layerName, out int c) ? c : -1;
    }

    public static class Physics
    {
        private const int PASSOS_VARRIMENTO = 8;
        private static HashSet<(Collider, Collider)> _sobrepostos = new HashSet<(Collider, Collider)>();

        /// <summary>After each physics step, OnTriggerEnter on both objects when a body's collider comes to overlap a trigger.</summary>
        internal static void VerificarGatilhos()
        {
            var ativos = Motor.vivos.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
            var agora = new HashSet<(Collider, Collider)>();
            foreach (Collider corpo in ativos.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() != null))
                foreach (Collider gatilho in ativos.Where(c => c.isTrigger && Sobrepostos(c.bounds, corpo.bounds)))
                    if (agora.Add((corpo, gatilho)) && !_sobrepostos.Contains((corpo, gatilho)))
                    {
                        AoEntrar(gatilho, corpo);
                        AoEntrar(corpo, gatilho);
                    }
            _sobrepostos = agora;
        }

        private static bool Sobrepostos(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        private static void AoEntrar(Collider recetor, Collider outro)
        {
            foreach (MonoBehaviour m in recetor.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled))
            {
                var metodo = Motor.Metodo(m.GetType(), "OnTriggerEnter", 1);
                if (metodo != null)
                    Motor.Chamar(m, metodo, new object[] { outro });
            }
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            var colisoes = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            foreach (GameObject g in Motor.vivos.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0).ToList())
                foreach (Collider c in g.GetComponents<Collider>().Where(c => c.enabled && !c.isTrigger))
                    for (int i = 0; i <= PASSOS_VARRIMENTO; i++)
                    {
                        float distancia = maxDistance * i / PASSOS_VARRIMENTO;
                        if (DistanciaACaixa(origin + d * distancia, c.bounds) <= radius)
                        {
                            colisoes.Add(new RaycastHit { collider = c, distance = distancia });
                            break;
                        }
                    }
            return colisoes.ToArray();
        }

        private static float DistanciaACaixa(Vector3 p, Bounds b)
        {
            Vector3 min = b.min, max = b.max;
            var perto = new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
            return (p - perto).magnitude;
        }
    }
}
