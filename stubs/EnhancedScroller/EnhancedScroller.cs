// Stand-in for EnhancedScroller: a vertical list that asks its delegate for its cells, lays them out
// top-down under itself, reuses the views of the last load, and jumps at once to a cell.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller {
    public interface IEnhancedScrollerDelegate {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour { }

    public class EnhancedScroller : MonoBehaviour {
        public enum TweenType { immediate, easeInOutQuad }

        private class Cell {
            public EnhancedScrollerCellView view, prefab;
            public float top;
        }

        private readonly List<Cell> cells = new List<Cell>(), spare = new List<Cell>();
        private readonly List<float> sizes = new List<float>();
        private float offset;

        public IEnhancedScrollerDelegate Delegate { get; set; }

        // Views put aside and not taken again stay inactive, named "Cell".
        public void ReloadData() {
            foreach (Cell c in cells) if (c.view != null) { c.view.gameObject.SetActive(false); c.view.name = "Cell"; }
            spare.AddRange(cells);
            spare.RemoveAll(c => c.view == null);
            cells.Clear();
            sizes.Clear();
            int count = Delegate == null ? 0 : Delegate.GetNumberOfCells(this);
            float top = 0;
            for (int i = 0; i < count; i++) {
                sizes.Add(Delegate.GetCellViewSize(this, i));
                EnhancedScrollerCellView view = Delegate.GetCellView(this, i, i);
                if (view != null) {
                    Cell cell = cells.FindLast(c => ReferenceEquals(c.view, view));
                    if (cell == null) cells.Add(cell = new Cell { view = view });
                    cell.top = top;
                    view.transform.SetParent(transform);
                    view.name = "Cell" + i;
                    place(cell);
                    view.gameObject.SetActive(true);
                }
                top += sizes[i];
            }
        }

        // A view put aside from the same prefab, else a copy made inactive (it wakes when placed).
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab) {
            Cell cell = spare.Find(c => c.prefab == cellPrefab);
            if (cell != null) spare.Remove(cell);
            else {
                bool active = cellPrefab.gameObject.activeSelf;
                cellPrefab.gameObject.SetActive(false);
                cell = new Cell { view = Object.Instantiate(cellPrefab), prefab = cellPrefab };
                cellPrefab.gameObject.SetActive(active);
            }
            cells.Add(cell);
            return cell.view;
        }

        // Puts that cell at the top (y 0) at once; the offsets, spacing and tween are not used.
        public void JumpToDataIndex(int dataIndex, float scrollerOffset, float cellOffset, bool useSpacing, TweenType tweenType, float tweenTime) {
            offset = 0;
            for (int i = 0; i < dataIndex && i < sizes.Count; i++) offset += sizes[i];
            foreach (Cell c in cells) if (c.view != null) place(c);
        }

        private void place(Cell cell) { cell.view.transform.localPosition = new Vector3(0, -cell.top + offset, 0); }
    }
}
