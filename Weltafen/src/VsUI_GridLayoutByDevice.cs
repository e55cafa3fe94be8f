/*
 * On a matching device and orientation, copies the serialized cell size, spacing, constraint type
 * and constraint count onto the GridLayoutGroup on the same object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Weltafen
{
	public class VsUI_GridLayoutByDevice : VsUI_ByDeviceBase
	{
		[SerializeField] Vector2 GridSize;
		[SerializeField] Vector2 GridSpacing;
		[SerializeField] GridLayoutGroup.Constraint ConstraintType;
		[SerializeField] int ConstraintCount;

		// OVERRIDES

		protected override void Setup()
		{
			GridLayoutGroup grid_layout = this.GetComponent<GridLayoutGroup>();
			grid_layout.cellSize = GridSize;
			grid_layout.spacing = GridSpacing;
			grid_layout.constraint = ConstraintType;
			grid_layout.constraintCount = ConstraintCount;
		}
	}
}
