// Stand-in for the AdvancedMobilePaint plug-in, bought outside the project and served by no
// registry: the members that TentAssemblyManager and TentPaintHelper call, written from those
// callers. It paints for real on its Texture2D `tex`; pointer positions on the paint object are
// pixel coordinates of `tex`.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AdvancedMobilePaint
{
    public enum DrawMode { Default, FloodFill }
    public enum VectorBrush { Circle }

    public class AdvancedMobilePaint : MonoBehaviour, IPointerDownHandler, IDragHandler
    {
        public DrawMode drawMode;
        public Color paintColor;
        public Texture2D tex;
        public bool useMaskLayerOnly, drawEnabled, drawIntended, canDrawOnBlack = true;
        Texture2D maskTex;
        int brushWidth, brushHeight;
        int x, y, lastX, lastY;

        public void SetMandalaTexture(Texture2D texture, FilterMode filterMode)
        {
            tex = texture;
            tex.filterMode = filterMode;
        }

        public void SetMandalaMask(Texture2D mask, FilterMode filterMode)
        {
            maskTex = mask;
            maskTex.filterMode = filterMode;
        }

        public void SetVectorBrush(VectorBrush brush, int width, int height, Color color)
        {
            drawMode = DrawMode.Default;
            brushWidth = width;
            brushHeight = height;
            paintColor = color;
        }

        public void SetFloodFIllBrush(Color color, bool useMaskLayerOnly)
        {
            drawMode = DrawMode.FloodFill;
            paintColor = color;
            this.useMaskLayerOnly = useMaskLayerOnly;
        }

        /// <summary>The next stroke starts where the pointer is, with no line from the last point.</summary>
        public void EquilizePixelUVs()
        {
            lastX = x;
            lastY = y;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            x = (int)eventData.position.x;
            y = (int)eventData.position.y;
            if (drawMode != DrawMode.Default) return;
            EquilizePixelUVs();
            if (!drawEnabled) return;
            Stamp(x, y);
            tex.Apply();
        }

        public void OnDrag(PointerEventData eventData)
        {
            x = (int)eventData.position.x;
            y = (int)eventData.position.y;
            if (drawMode != DrawMode.Default || !drawEnabled) return;
            int steps = Math.Max(Math.Abs(x - lastX), Math.Abs(y - lastY));
            for (int i = 1; i <= steps; i++)
                Stamp(lastX + (x - lastX) * i / steps, lastY + (y - lastY) * i / steps);
            tex.Apply();
            EquilizePixelUVs();
        }

        /// <summary>Flood fill of the area around the last pointer pixel.</summary>
        public void DrawOnPointerUp()
        {
            if (!drawEnabled || !Paintable(x, y)) return;
            Color target = tex.GetPixel(x, y);
            if (target == paintColor) return;
            Stack<int[]> open = new Stack<int[]>();
            open.Push(new[] { x, y });
            while (open.Count > 0)
            {
                int[] p = open.Pop();
                if (!Paintable(p[0], p[1]) || tex.GetPixel(p[0], p[1]) != target) continue;
                tex.SetPixel(p[0], p[1], paintColor);
                open.Push(new[] { p[0] + 1, p[1] });
                open.Push(new[] { p[0] - 1, p[1] });
                open.Push(new[] { p[0], p[1] + 1 });
                open.Push(new[] { p[0], p[1] - 1 });
            }
            tex.Apply();
        }

        void Stamp(int cx, int cy)
        {
            float rx = brushWidth / 2f, ry = brushHeight / 2f;
            for (int py = (int)(cy - ry); py <= cy + ry; py++)
                for (int px = (int)(cx - rx); px <= cx + rx; px++)
                {
                    float dx = (px - cx) / rx, dy = (py - cy) / ry;
                    if (dx * dx + dy * dy <= 1 && Paintable(px, py)) tex.SetPixel(px, py, paintColor);
                }
        }

        bool Paintable(int px, int py)
        {
            if (tex == null || px < 0 || py < 0 || px >= tex.width || py >= tex.height) return false;
            if (useMaskLayerOnly && maskTex != null && maskTex.GetPixel(px, py).a == 0) return false;
            Color c = tex.GetPixel(px, py);
            return canDrawOnBlack || !(c.a > 0 && c.r == 0 && c.g == 0 && c.b == 0);
        }
    }
}
