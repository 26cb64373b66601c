/*
 * Builds a square grid of sizeGrid by sizeGrid cells around the transform and marks each cell free
 * or blocked. A cell is blocked if a physics sphere of radiusCell hits maskBlockedCell or if an
 * object occupies it. Query methods filter the cells by freedom and distance to return the nearest
 * or a random position. Awake publishes the instance through the static field i. Because of
 * ExecuteInEditMode, Update can rebuild the grid in the editor whenever the settings or the
 * position change while realTimeUpdate is on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

    [ExecuteInEditMode]
    public class GridSystem : MonoBehaviour
    {
        /// <summary>
        /// Static access point, assigned in Awake; with several instances, the last one to wake
        /// wins.
        /// </summary>
        public static GridSystem i;
        [SerializeField] private float radiusCell = 1;
        [SerializeField] private int sizeGrid = 3;
        [SerializeField] private bool realTimeUpdate;
        [SerializeField] private LayerMask maskBlockedCell;
        public Cell[] cells = new Cell[1];
        private LayerMask previousMask;
        /// <summary>
        /// The -1 values never equal a usable radius or size, so the first Update with
        /// realTimeUpdate on always rebuilds.
        /// </summary>
        private float previousRadiusCell = -1;
        private int previousSizeGrid = -1;
        private Vector3 previousPosition;
        

        private void Awake()
        {
            GridSystem.i = this;
        }

        void Update()
        {
            if (realTimeUpdate)
            {
                // The grid is rebuilt only on change. CreteGridFromCells makes new Cell objects,
                // so each rebuild drops every Obj assignment and recomputes freedom.
                if ((previousMask != maskBlockedCell) || previousRadiusCell != radiusCell || previousSizeGrid != sizeGrid || previousPosition != transform.position)
                {
                    CreteGridFromCells();

                    previousMask = maskBlockedCell;
                    previousRadiusCell = radiusCell;
                    previousSizeGrid = sizeGrid;
                    previousPosition = transform.position;
                }
            }
        }

        public bool ChekFreeCellByPosition(Vector3 targetPosition, out Cell cell)
        {
            // Only the nearest cell is checked, however far away it is. A position far outside the
            // grid gets an edge cell.
            cell = GetNearestCellByPosition(targetPosition);
            return cell.isFree;
        }
        public Cell GetNearestCellByPosition(Vector3 pos)
        {
            // The full sort and [0] require cells to be non-empty.
            return cells
                            .OrderBy(a => Vector3.Distance(a.position, pos))
                            .ToArray()[0];
        }

        public Cell GetFreeNearestCellByPosition(Vector3 pos)
        {
            var availableCells = cells
                                .Where(a => a.isFree)
                                .ToArray();

            availableCells = availableCells
                            .OrderBy(a => Vector3.Distance(pos, a.position))
                            .ToArray();
            // Returns null when no cell is free.
            return (availableCells.Length > 0) ? availableCells[0] : null;
        }

        public Vector3 GetFreeNearestPosition(float minDistance, Vector3 currentPos)
        {
            var resultPosition = currentPos;

            var availableCells = cells
                                .Where(a => a.isFree)
                                .ToArray();

            // The distance must be strictly greater than minDistance. If no cell qualifies, the
            // caller's own position is returned.
            availableCells = availableCells
                            .Where(a => Vector3.Distance(currentPos, a.position) > minDistance)
                            .ToArray();
            availableCells = availableCells
                            .OrderBy(a => Vector3.Distance(currentPos, a.position))
                            .ToArray();

            resultPosition = (availableCells.Length > 0) ? availableCells[0].position : currentPos;
            return resultPosition;
        }

        public Vector3 GetFreeRandomPosition()
        {
            var resultPosition = new Vector3();

            var availableCells = cells
                                .Where(a => a.isFree)
                                .ToArray();

            int randomFreeCell = Random.Range(0, availableCells.Length);

            // With no free cell, the result stays at Vector3.zero rather than any caller position.
            resultPosition = (availableCells.Length > 0) ? availableCells[randomFreeCell].position : resultPosition;
            return resultPosition;
        }

        public Vector3 GetFreeRandomPositionInRangeByPosition(float minDistance, float maxDistance, Vector3 currentPos)
        {
            Vector3 resultPosition;
            // The min-max band must be at least one radius wide. Example: min 2, max 2.5, radius 1
            // gives 0.5 < 1, so the method warns and returns Vector3.zero.
            if ((maxDistance - minDistance) < radiusCell)
            {
                Debug.LogWarning("Дистация между минимумом и максимумом слишком мала, она должна быть больше чем радиус одной клетки");
                return Vector3.zero;
            }

            var availableCells = cells
                                .Where(a => a.isFree)
                                .ToArray();

            // Both bounds are inclusive. An empty result falls back to currentPos.
            availableCells = availableCells
                            .Where(a => Vector3.Distance(currentPos, a.position) >= minDistance)
                            .ToArray();
            availableCells = availableCells
                            .Where(a => Vector3.Distance(currentPos, a.position) <= maxDistance)
                            .ToArray();

            int randomFreeCell = Random.Range(0, availableCells.Length);

            resultPosition = (availableCells.Length > 0) ? availableCells[randomFreeCell].position : currentPos;
            return resultPosition;
        }

        [ContextMenu(nameof(CalculateCellsFree))]
        private void CalculateCellsFree()
        {

            for (int i = 0; i < cells.Length; i++)
            {
                // Each sphere has the cell's radius, so the spheres of neighbouring cells touch. A
                // collider near a shared edge can block both cells.
                var collidersInCell = Physics.CheckSphere(cells[i].position, radiusCell, this.maskBlockedCell);
                // An occupied cell stays blocked even when no collider is found.
                cells[i].isFree = !collidersInCell && cells[i].Obj == null;
            }
        }

        [ContextMenu(nameof(CreteGridFromCells))]
        public void CreteGridFromCells()
        {
            // Worked example with radius 1 and size 3: the step is 2 and the half size is 3.
            // Columns sit at x offsets -3, -1 and 1, and rows sit at z offsets -3, -1 and 1 from
            // the transform.
            float stepPosition = radiusCell * 2;
            float halfSizeGrid = stepPosition * sizeGrid / 2;
            var deltaColomn = new Vector3(-halfSizeGrid, 0, 0);
            var deltaRow = new Vector3(0, 0, -halfSizeGrid);
            var startPosition = transform.position + deltaColomn;
            List<Cell> tempListCell = new List<Cell>();

            for (int colomn = 0; colomn < sizeGrid; colomn++)
            {
                var newStartPosition = new Vector3(startPosition.x + (colomn * stepPosition), startPosition.y, startPosition.z) + deltaRow;

                for (int row = 0; row < sizeGrid; row++)
                {
                    tempListCell.Add(new Cell(new Vector3(newStartPosition.x, newStartPosition.y, newStartPosition.z + (row * stepPosition))));
                }
            }

            // Replaces the whole array, then recomputes freedom for the new cells.
            cells = tempListCell.ToArray();
            CalculateCellsFree();
        }


        private void OnDrawGizmos()
        {
            if (cells == null)
                return;
            for (int i = 0; i < cells.Length; i++)
            {
                // Free cells are drawn green and blocked cells red, each at the radius used for
                // the physics check.
                Gizmos.color = cells[i].isFree ? Color.green : Color.red;

                Gizmos.DrawSphere(cells[i].position, radiusCell);
            }
        }

    }

    /// <summary>
    /// Grid cell holding a world position, an optional occupying object and a free flag that the
    /// grid also overwrites on each freedom pass.
    /// </summary>
    [System.Serializable]
    public class Cell
    {
        public Vector3 position;
        private GameObject obj;
        public bool isFree = true;

        public Cell(Vector3 newPosition)
        {
            position = newPosition;
        }

        public GameObject Obj
        {
            get
            {
                return obj;
            }

            set
            {
                // Setting an object marks the cell taken, and setting null frees it. isFree is
                // public, though, and can also be set directly.
                this.isFree = (value == null);
                obj = value;
            }
        }
    }
