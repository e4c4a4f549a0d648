/*
 * Static helpers that change style properties on the panel's current selection, and that add,
 * delete, group, ungroup, restack and snapshot the elements held in the panel's GraphicsList. A
 * group is a root rectangle flagged IsRoot whose GroupObjects are flagged IsGroup, and delete and
 * restack handle a root together with its children. Restacking runs in two steps that share the
 * static _index: a public entry point sets the target slot, optionally moving it past group
 * descendants, and then a private routine moves the children and the root to that slot. Add and
 * delete each record one undo command on the panel's UndoManager.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Interfaces;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;
using Dalladex.Database.FormEditor.Helpers.UndoRedo;
using Dalladex.Database.FormEditor.Helpers.UndoRedo.Models;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.Helpers
{
  /// <summary>
  ///   Static class containing helper functions for the panel operations.
  /// </summary>
  static class PanelHelperFunctions
  {
    /// <summary>
    /// Shared insertion cursor for restacking: the public entry points set it,
    /// DecreaseIndexOnRootElementChildrenCount lowers it, and the *ToIndexPosition routines insert
    /// at it, so these calls must run one at a time and in that order.
    /// </summary>
    private static int _index;

    public static Cursor DefaultCursor => Cursors.Arrow;

    /// <summary>
    /// Sets Zoom on every element that is not a group member; the result is true whenever
    /// GraphicsList has any element, even if every one was skipped.
    /// </summary>
    public static bool ApplyZoom(Panel panel, double value, bool b)
    {
      var actionResult = false;
      foreach (GraphicsBase item in panel.GraphicsList)
      {
        if (!((IGroupable)item).IsGroup)
        {
          item.Zoom = value;
        }
        actionResult = true;
      }
      return actionResult;
    }

    /// <summary>
    /// Only selected elements whose width differs are changed, so the result is true just when at
    /// least one value actually changed.
    /// </summary>
    public static bool ApplyBorderWidth(Panel panel, double value, bool addToHistory)
    {
      var applied = false;
      foreach (IGraphicsBase selectedBox in panel.CurrentSelection)
      {
        if (!selectedBox.BorderWidth.Equals(value))
        {
          selectedBox.BorderWidth = value;
          applied = true;
        }
      }
      return applied;
    }

    public static void ApplyFontSize(Panel panel, double? fontSize, bool addToHistory)
    {
    }

    /// <summary>
    /// Same change rule as ApplyBorderWidth; the static Equals compares styles without throwing
    /// when either side is null.
    /// </summary>
    public static bool ApplyBorderStyle(Panel panel, DashStyle value, bool b)
    {
      var applied = false;
      foreach (IGraphicsBase selectedBox in panel.CurrentSelection)
      {
        if (!Equals(selectedBox.BorderStyle, value))
        {
          selectedBox.BorderStyle = value;
          applied = true;
        }
      }
      return applied;
    }

    /// <summary>
    /// When a rectangle has a gradient brush type, the border color choice sets the gradient's
    /// start color instead of the border; ToList snapshots the selection before any assignment
    /// runs.
    /// </summary>
    public static void ApplyBorderColor(Panel panel, Color value)
    {
      foreach (IBox selectedBox in panel.CurrentSelection.Cast<IBox>().ToList())
      {
        if ((selectedBox is IGraphicsRectangleBase) && (((IGraphicsRectangleBase)selectedBox).BackgroundGradientBrushType != null))
        {
          ((IGraphicsRectangleBase)selectedBox).StartGradientColor = value;
        }
        else
        {
          ((IGraphicsBase)selectedBox).BorderColor = value;
        }
      }
    }

    /// <summary>
    /// Non-rectangle elements are ignored; the nullable comparison treats null as a value, so
    /// clearing a pattern that is set counts as a change.
    /// </summary>
    public static bool ApplyPatternBrushType(Panel panel, PatternBrushType? value, bool b)
    {
      var applied = false;
      foreach (IGraphicsBase selectedBox in panel.CurrentSelection)
      {
        if (selectedBox is IGraphicsRectangleBase)
        {
          if (((IGraphicsRectangleBase)selectedBox).BackgroundPatternBrushType != value)
          {
            ((IGraphicsRectangleBase)selectedBox).BackgroundPatternBrushType = value;
            applied = true;
          }
        }
      }
      return applied;
    }

    /// <summary>
    /// Mirror of ApplyBorderColor: in gradient mode the background choice sets the gradient's end
    /// color.
    /// </summary>
    public static void ApplyBackgroundColor(Panel panel, Color value)
    {
      foreach (IBox selectedBox in panel.CurrentSelection.Cast<IBox>().ToList())
      {
        if ((selectedBox is IGraphicsRectangleBase) && (((IGraphicsRectangleBase)selectedBox).BackgroundGradientBrushType != null))
        {
          ((IGraphicsRectangleBase)selectedBox).EndGradientColor = value;
        }
        else
        {
          ((IGraphicsBase)selectedBox).BackgroundColor = value;
        }
      }
    }

    /// <summary>
    /// The item must be a Visual for the cast to succeed.
    /// </summary>
    public static int GetObjectIndex(IPanel panel, IBox item)
    {
      return panel.GraphicsList.IndexOf((Visual)item);
    }

    /// <summary>
    /// Starts at the item's position and subtracts one for every descendant of a root group, nested
    /// groups included. Example: a root at index 5 with two plain children gives 3.
    /// </summary>
    public static int GetLastChildObjectIndex(IPanel panel, IBox item)
    {
      _index = panel.GraphicsList.IndexOf((Visual)item);
      DecreaseIndexOnRootElementChildrenCount(item);

      return _index;
    }

    /// <summary>
    /// Builds a new element from obj, turning X, Y, Width and Height into the left, top, right and
    /// bottom values the constructors take. A rectangle copies border, fill, pattern and gradient;
    /// a group rectangle copies only bounds and, being checked second, wins if obj is both. Any
    /// other type adds nothing. The new element is selected, appended to GraphicsList and recorded
    /// as one AddCommand.
    /// </summary>
    public static void AddNewObject(IPanel panel, IBox obj)
    {
      GraphicsBase newBox = null;
      var box = ((IGraphicsBase)obj);
      if (box is IGraphicsRectangle)
      {
        newBox = new GraphicsRectangleBinary(box.X, box.Y, box.X + box.Width, box.Y + box.Height, box.BorderWidth, box.BorderStyle,
          box.BorderColor, box.BackgroundColor, ((IGraphicsRectangle)box).BackgroundPatternBrushType, null)
        {
          BackgroundGradientBrushType = ((IGraphicsRectangle)box).BackgroundGradientBrushType,
          StartGradientColor = ((IGraphicsRectangle)box).StartGradientColor,
          EndGradientColor = ((IGraphicsRectangle)box).EndGradientColor
        };
      }
      if (box is IGraphicsGroupRectangle)
      {
        newBox = new GraphicsGroupRectangle(box.X, box.Y, box.X + box.Width, box.Y + box.Height);
      }
      if (newBox != null)
      {
        newBox.IsCreated = true;
        panel.SelectionService.SelectItem(newBox);
        panel.GraphicsList.Add(newBox);
        panel.UndoManager.AddCommandToHistory(new AddCommand(newBox));
      }
    }

    /// <summary>
    /// The deletion record starts with the given boxes and gains each root's direct children, so
    /// one DeleteCommand covers the whole removal. Children leave GraphicsList before their root,
    /// and selection is cleared only after the command is recorded.
    /// </summary>
    public static void RemoveObjects(IPanel panel, IEnumerable<ISelectableAndVisible> boxes)
    {
      var deletedBoxes = new ObservableCollection<IBox>(boxes.Cast<IBox>());
      foreach (ISelectableAndVisible selectedGraphic in boxes)
      {
        if (((IGroupable)selectedGraphic).IsRoot)
        {
          foreach (IBox groupChild in ((IGraphicsGroupRectangle)selectedGraphic).GroupObjects)
          {
            deletedBoxes.Add(groupChild);
            panel.GraphicsList.Remove((Visual)groupChild);
          }
        }
        panel.GraphicsList.Remove((Visual)selectedGraphic);
      }

      panel.UndoManager.AddCommandToHistory(new DeleteCommand(deletedBoxes));
      panel.SelectionService.ClearSelection();
    }

    /// <summary>
    /// Targets the slot below the item, then moves the target down once per descendant of the item
    /// and of the element below, so a group passes a whole group. Example: [A, B, C] lowering plain
    /// C sets the target to 1 and gives [A, C, B]. Assumes the item is not at index 0.
    /// </summary>
    public static void LowerObject(IPanel panel, IBox item)
    {
      var currentIndex = panel.GraphicsList.IndexOf((Visual)item);
      _index = currentIndex - 1;

      DecreaseIndexOnRootElementChildrenCount(panel[currentIndex]);
      DecreaseIndexOnRootElementChildrenCount(panel[_index]);

      LowerObjectToIndexPosition(panel, item);
    }

    /// <summary>
    /// A plain element above makes its slot the target; a root or group member above lets
    /// FindRootElementIndex pick a target past that group. Assumes the item is not the topmost
    /// element.
    /// </summary>
    public static void RaiseObject(IPanel panel, IBox item)
    {
      var currentIndex = panel.GraphicsList.IndexOf((Visual)item);
      if (!((IGroupable)panel[currentIndex + 1]).IsRoot && !((IGroupable)panel[currentIndex + 1]).IsGroup)
      {
        _index = currentIndex + 1;
      }
      else
      {
        _index = FindRootElementIndex((currentIndex + 1), panel);
      }
      RaiseObjectToIndexPosition(panel, item);
    }

    /// <summary>
    /// Target 0 puts the item's children and then the item itself at the bottom, in that order.
    /// </summary>
    public static void SendToBack(IPanel panel, IBox item)
    {
      _index = 0;
      LowerObjectToIndexPosition(panel, item);
    }

    /// <summary>
    /// Each removal shortens the list by one, so every insert at the last index lands at the end:
    /// children first, then the item.
    /// </summary>
    public static void BringToFront(IPanel panel, IBox item)
    {
      _index = panel.Count - 1;
      RaiseObjectToIndexPosition(panel, item);
    }

    /// <summary>
    /// Walks upward over group members until it meets an element that is neither a member nor a
    /// root and returns the index just below it; two adjacent roots return the lower one, and a
    /// root at the last index returns that index. Example: [A, g1, g2, G(root), Z] starting at 1
    /// passes g1, g2 and G and returns 3, so raising A places it just above G.
    /// </summary>
    private static int FindRootElementIndex(int groupableElementIndex, IPanel panel)
    {
      if (((IGroupable)panel[groupableElementIndex]).IsRoot)
      {
        if (((IGroupable)panel[groupableElementIndex - 1]).IsRoot)
        {
          return groupableElementIndex = groupableElementIndex - 1;
        }

        if (groupableElementIndex == (panel.Count - 1))
        {
          return groupableElementIndex;
        }

        groupableElementIndex++;
        FindRootElementIndex(groupableElementIndex, panel);
      }

      if (((IGroupable)panel[groupableElementIndex]).IsGroup)
      {
        groupableElementIndex++;
        return FindRootElementIndex(groupableElementIndex, panel);
      }

      return groupableElementIndex = groupableElementIndex - 1;
    }

    /// <summary>
    /// Lowers _index by one per descendant of a root group, recursing into nested groups; anything
    /// that is not a root leaves it unchanged.
    /// </summary>
    static void DecreaseIndexOnRootElementChildrenCount(IBox item)
    {
      var group = item as IGroupable;
      if ((group != null) && group.IsRoot)
      {
        foreach (IBox child in ((IGraphicsGroupRectangle)item).GroupObjects)
        {
          if ((item as IGroupable).IsRoot)
          {
            DecreaseIndexOnRootElementChildrenCount(child);
          }
          --_index;
        }
      }
    }

    /// <summary>
    /// Moves the children first, then the root, each to _index and advancing it, so the group ends
    /// up contiguous with the root just above its children. Removing before inserting keeps the
    /// target valid because the moved element sits above it. The children are copied to an array
    /// before the loop moves them.
    /// </summary>
    private static void LowerObjectToIndexPosition(IPanel panel, IBox item)
    {
      if ((item as IGroupable).IsRoot)
      {
        var childrenItems = ((IGraphicsGroupRectangle)item).GroupObjects;
        foreach (IBox childrenItem in childrenItems as IBox[] ?? childrenItems.ToArray())
        {
          if ((item as IGroupable).IsRoot)
          {
            LowerObjectToIndexPosition(panel, childrenItem);
          }
        }
        panel.GraphicsList.Remove((Visual)item);
        panel.GraphicsList.Insert((_index), (Visual)item);
        ++_index;
      }
      else
      {
        panel.GraphicsList.Remove((Visual)item);
        panel.GraphicsList.Insert((_index), (Visual)item);
        ++_index;
      }
    }

    /// <summary>
    /// Unlike lowering, _index is not advanced: each moved element sits below the target, so its
    /// removal shifts the earlier insert down and the next insert at the same index goes above it.
    /// Example: [c1, c2, G, X] raising G with target 3 gives [X, c1, c2, G].
    /// </summary>
    private static void RaiseObjectToIndexPosition(IPanel panel, IBox item)
    {
      if ((item as IGroupable).IsRoot)
      {
        var childrenItems = ((IGraphicsGroupRectangle)item).GroupObjects;
        foreach (IBox childrenItem in childrenItems as IBox[] ?? childrenItems.ToArray())
        {
          if ((item as IGroupable).IsRoot)
          {
            RaiseObjectToIndexPosition(panel, childrenItem);
          }
        }
        panel.GraphicsList.Remove((Visual)item);
        panel.GraphicsList.Insert((_index), (Visual)item);
      }
      else
      {
        panel.GraphicsList.Remove((Visual)item);
        panel.GraphicsList.Insert((_index), (Visual)item);
      }
    }

    /// <summary>
    /// Null returns quietly, but an empty sequence makes First throw.
    /// </summary>
    public static void GroupObjects(IPanel panel, IEnumerable<IBox> boxes)
    {
      if (boxes == null)
      {
        return;
      }

      // The bounds are the union of all boxes: (X 10, Y 20, 30 by 40) and (X 50, Y 5, 10 by 10)
      // give left 10, top 5, right 60 and bottom 60.
      var minLeftPosition = boxes.OrderBy(item => item.X).First().X;
      var minTopPosition = boxes.OrderBy(item => item.Y).First().Y;
      var maxRightPosition = boxes.OrderBy(item => (item.X + item.Width)).Last().X + boxes.OrderBy(item => (item.X + item.Width)).Last().Width;
      var maxBottomPosition = boxes.OrderBy(item => (item.Y + item.Height)).Last().Y + boxes.OrderBy(item => (item.Y + item.Height)).Last().Height;

      var groupBox = new GraphicsGroupRectangle(minLeftPosition, minTopPosition, maxRightPosition, maxBottomPosition) { IsRoot = true, GroupObjects = boxes };
      // The group is inserted directly above the active item's position, not above the grouped
      // boxes.
      var index = GetObjectIndex(panel, panel.ActiveItem);

      // Flagging each box as a group member is what later makes raise and lower treat it as part
      // of this root.
      foreach (IBox item in boxes)
      {
        ((IGroupable)item).IsGroup = true;
      }

      panel.SelectionService.SelectItem(groupBox);
      panel.GraphicsList.Insert(index + 1, groupBox);
    }

    /// <summary>
    /// The children stay in GraphicsList; only their membership flag is cleared, and they replace
    /// the group as the selection before the group is removed.
    /// </summary>
    public static void UngroupObjects(IPanel panel, IBox box)
    {
      panel.SelectionService.ClearSelection();
      foreach (IGroupable groupObject in ((IGraphicsGroupRectangle)box).GroupObjects)
      {
        groupObject.IsGroup = false;
        ((ISelectableAndVisible)groupObject).IsSelected = true;
        panel.SelectionService.AddToSelection((ISelectableAndVisible)groupObject);
      }
      panel.GraphicsList.Remove((Visual)box);
    }

    /// <summary>
    /// box must derive from GraphicsBase for the cast to succeed.
    /// </summary>
    public static void RefreshActiveElementDrawing(IPanel panel, IBox box)
    {
      ((GraphicsBase) box).RefreshDrawing();
    }

    /// <summary>
    /// Replaces the caller's list with a new one rather than clearing it, then snapshots each
    /// element into a state model in the same order. Rectangles are tested before group rectangles,
    /// so an element matching both gets the rectangle model; group models also carry the
    /// GroupObjects reference, and any other element keeps only geometry, border and background.
    /// </summary>
    public static void FillList(IEnumerable<IGraphicsBase> graphicsList, ref List<IGraphicsBase> listToFill)
    {
      listToFill = new List<IGraphicsBase>();

      foreach (IGraphicsBase item in graphicsList)
      {
        GraphicsBaseElementStateModel itemToAdd;
        if (item is IGraphicsRectangle)
        {
          itemToAdd = new GraphicsRectangleElementStateModel
          {
            X = item.X,
            Y = item.Y,
            Width = item.Width,
            Height = item.Height,
            BorderWidth = item.BorderWidth,
            BorderStyle = item.BorderStyle,
            BorderColor = item.BorderColor,
            BackgroundColor = item.BackgroundColor,
            StartGradientColor = ((IGraphicsRectangleBase)item).StartGradientColor,
            EndGradientColor = ((IGraphicsRectangleBase)item).EndGradientColor,
            BackgroundGradientBrushType = ((IGraphicsRectangleBase)item).BackgroundGradientBrushType,
            BackgroundPatternBrushType = ((IGraphicsRectangleBase)item).BackgroundPatternBrushType
          };
          listToFill.Add(itemToAdd);
        }
        else if (item is IGraphicsGroupRectangle)
        {
          itemToAdd = new GraphicsGroupRectangleElementStateModel
          {
            X = item.X,
            Y = item.Y,
            Width = item.Width,
            Height = item.Height,
            BorderWidth = item.BorderWidth,
            BorderStyle = item.BorderStyle,
            BorderColor = item.BorderColor,
            BackgroundColor = item.BackgroundColor,
            StartGradientColor = ((IGraphicsGroupRectangle)item).StartGradientColor,
            EndGradientColor = ((IGraphicsGroupRectangle)item).EndGradientColor,
            BackgroundGradientBrushType = ((IGraphicsGroupRectangle)item).BackgroundGradientBrushType,
            BackgroundPatternBrushType = ((IGraphicsGroupRectangle)item).BackgroundPatternBrushType,
            GroupObjects = ((IGraphicsGroupRectangle)item).GroupObjects
          };
          listToFill.Add(itemToAdd);
        }
        else
        {
          itemToAdd = new GraphicsBaseElementStateModel
          {
            X = item.X,
            Y = item.Y,
            Width = item.Width,
            Height = item.Height,
            BorderWidth = item.BorderWidth,
            BorderStyle = item.BorderStyle,
            BorderColor = item.BorderColor,
            BackgroundColor = item.BackgroundColor
          };
          listToFill.Add(itemToAdd);
        }
      }
    }
  }
}
