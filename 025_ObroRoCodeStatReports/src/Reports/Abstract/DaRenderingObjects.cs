/*
 * Defines two render objects for laying out printed reports in inches. RenderAction hands drawing
 * to a callback and passes it the object's own rectangle. DocumentLine groups child objects into
 * one row. Its Measure grows the row's height to the lowest child bottom and then gives every
 * child that same height. Its Draw switches to inch units, shifts the origin to the row's location
 * so children draw relative to it, and restores the page unit afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ObroRo.CodeStat.Reports.Reports.Abstract
{
    internal class RenderAction:RenderObject
    {
        /// <summary>
        /// The callback receives the Graphics and the object's location and size as a rectangle, so
        /// it decides for itself how to render into that area.
        /// </summary>
        private readonly Action<Graphics, RectangleF> _action;
        public RenderAction(Action<Graphics, RectangleF> action, PointF location, SizeF size)
            : base(location,size)
        {
            _action = action;
        }
        public override void Draw(Graphics graphics)
        {
            if (!Hidden)
            {
                _action(graphics,new RectangleF(Location,Size));
            }
        }
    }

    /// <summary>
    /// This class is used to draw a line of DataView elements and knows its dimensions by its child elements dimensions.
    /// </summary>
    internal class DocumentLine:RenderObject
    {
        public DocumentLine():base(PointF.Empty, SizeF.Empty)
        {
        }
        /// <summary>
        /// Only the height is derived here; the row's width is left as it was. Example: children at
        /// Y 0 with height 0.3 and at Y 0.1 with height 0.4 give a row height of max(0.3, 0.5) =
        /// 0.5. Both children are then set to 0.5.
        /// </summary>
        public override void Measure(Graphics graphics)
        {
            if (Hidden) return;
            // The page unit is saved and restored so that any unit change made by a child's
            // Measure does not leak to the caller.
            GraphicsUnit savePageUnit = graphics.PageUnit;
            foreach (var child in Childs)
            {
                child.Measure(graphics);
                Single childBottom = child.Size.Height + child.Location.Y;
                Size = new SizeF(Size.Width, Math.Max(childBottom,Size.Height));
            }
            //set same heights for all child elements (needed for correct borders drawing)
            foreach (var child in Childs)
            {
                child.Size = new SizeF(child.Size.Width, Size.Height);
            }
            graphics.PageUnit = savePageUnit;
        }
        public void Add(RenderObject renderObject)
        {
            Childs.Add(renderObject);
        }
        /// <summary>
        /// The origin is translated before the container begins, so children see the row's location
        /// as their origin. Afterwards ResetTransform returns the world transform to identity, and
        /// the saved page unit is put back.
        /// </summary>
        public override void Draw(Graphics graphics)
        {
            if (Hidden) return;
            GraphicsUnit savePageUnit = graphics.PageUnit;
            graphics.PageUnit = GraphicsUnit.Inch;
            graphics.TranslateTransform(Location.X, Location.Y);
            GraphicsContainer gContainer = graphics.BeginContainer();
            foreach (var child in Childs)
            {
                child.Draw(graphics);
            }
            graphics.EndContainer(gContainer);
            graphics.ResetTransform();
            graphics.PageUnit = savePageUnit;
        }
    }
}
