/*
 * Draws a grid cell that shows one well's data as a stack of items and outlines groups of
 * neighbouring wells. The cell's value is an MLxWellData. Its Object component supplies the well's
 * row, column, sample index and well group. SetBorderStyle compares these with the four
 * neighbouring cells to pick which edges get a thick border, and the edge flags it sets then
 * shrink the area Paint draws into. Paint stacks the items top to bottom, halving the space each
 * time, and PaintItem draws each one as right-aligned text, a disabled check box or a colour
 * block, depending on its edit type. Selection or PseudoSelect adds a translucent grey overlay
 * last, and editing hands the whole value to a CSMLxWellGridCellControl.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;

using FactoryProduct;
using FactoryProduct.FenleLinData;


namespace MasterPlexPlus_UIControls
{
   /// <summary>
   /// Holds per-cell display state (colours, border flags, outlier and pseudo-selection flags) and
   /// group statistics that callers set through properties; the cell's value must be an
   /// MLxWellData.
   /// </summary>
   public class CSMLxWellGridCell2 : DataGridViewTextBoxCell
   {
      /// <summary>
      /// Inset in pixels removed from every side of the drawing area inside the borders, and also
      /// the top offset of each item's text line in PaintItem.
      /// </summary>
      const byte DATAGRIDVIEWRADIOBUTTONCELL_margin = 3;

      /// <summary>
      /// Only tested to be greater than zero before items are laid out; how many items are drawn
      /// depends on the item count and the remaining height.
      /// </summary>
      internal const int DATAGRIDVIEWRADIOBUTTONCELL_defaultMaxDisplayedItems = 2;

      private Color m_BorderColor = Color.Black;
      /// <summary>
      /// Fill for Intensity items while IntensityTwo is empty, and the text colour for ColorText
      /// items.
      /// </summary>
      private Color m_IntensityOne = Color.FromArgb( 255, 14, 14 );
      /// <summary>
      /// Color.Empty means unset; PaintItem then falls back to IntensityOne for Intensity items.
      /// </summary>
      private Color m_IntensityTwo = Color.Empty;
      private Color m_SelectionColor = Color.Empty;
      private Color m_SplitColor;
      /// <summary>
      /// Translucent grey (alpha 100 of 255) laid over the whole cell when it is selected or
      /// pseudo-selected, so the content stays visible underneath.
      /// </summary>
      private Color m_PseudoSelectColor = Color.FromArgb( 100, 200, 200, 200 );
      private int m_groupType = -1;
      /// <summary>
      /// Index of the item that gets the focus cue; -1 matches no item, because item indexes start
      /// at 0.
      /// </summary>
      private int focusedItemIndex;

      // Defines which of the borders should be drawn
      private bool top;
      private bool bottom;
      private bool left;
      private bool right;

      /// <summary>
      /// Set by PseudoSelect and cleared by PseudoUnselect; it gives the same grey overlay as a
      /// real selection without touching the grid's selection state.
      /// </summary>
      private bool m_PseudoSelect = false;

      // hold the list of cells which are grouped together
      private List<int> m_CellsInGrp = null;

      // hold the average of those grouped cells
      private double m_Avg = 0;

      // hold the standard deviation of those grouped cells
      private double m_StdDev = 0;

      // hold the coeffecient of variation of those grouped cells;
      private double m_CV = 0;

      /// <summary>
      /// When true, Paint draws a red rectangle just inside the content area.
      /// </summary>
      private bool m_ShowOutlier = false;
      private double m_ConcAvg = 0;

      private double m_ConcStdDev = 0;

      private double m_ConcCV = 0;

      public CSMLxWellGridCell2()
      {
         focusedItemIndex = -1;
      }



      public Color BorderColor
      {
         get { return m_BorderColor; }
         set { m_BorderColor = value; }
      }

      public Color IntensityOne
      {
         get { return m_IntensityOne; }
         set { m_IntensityOne = value; }
      }

      public Color IntensityTwo
      {
         get { return m_IntensityTwo; }
         set { m_IntensityTwo = value; }
      }

      /// <summary>
      /// The border flags hold the result of the most recent SetBorderStyle call made while
      /// painting, and callers can only read them.
      /// </summary>
      public bool BorderTop
      {
         get { return top; }
      }

      public bool BorderBottom
      {
         get { return bottom; }
      }

      public bool BorderLeft
      {
         get { return left; }
      }

      public bool BorderRight
      {
         get { return right; }
      }

      public List<int> CellsInGrp
      {
         set { m_CellsInGrp = value; }
         get { return m_CellsInGrp; }
      }

      public int GroupType
      {
         get { return m_groupType; }
         set { m_groupType = value; }
      }

      public double Average
      {
         get { return m_Avg; }
         set { m_Avg = value; }
      }

      public double StandardDeviation
      {
         get { return m_StdDev; }
         set { m_StdDev = value; }
      }

      public double CV
      {
         get { return m_CV; }
         set { m_CV = value; }
      }

      public bool ShowOutlier
      {
         get { return m_ShowOutlier; }
         set { m_ShowOutlier = value; }
      }

      public double ConcAvg
      {
         get { return m_ConcAvg; }
         set { m_ConcAvg = value; }
      }

      public double ConcStdDev
      {
         get { return m_ConcStdDev; }
         set { m_ConcStdDev = value; }
      }

      public double ConcCV
      {
         get { return m_ConcCV; }
         set { m_ConcCV = value; }
      }



      /// <summary>
      /// Takes effect at the next Paint, which reads the flag as its last step.
      /// </summary>
      public void PseudoSelect()
      {
         m_PseudoSelect = true;
      }

      public void PseudoUnselect()
      {
         m_PseudoSelect = false;
      }


      // Return the bounds of the contents of the cell.
      protected override Rectangle GetContentBounds( Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex )
      {
         return base.GetContentBounds( graphics, cellStyle, rowIndex );
      }

      /// <summary>
      /// Draws over what base.Paint produced, in a fixed order: group borders, the background
      /// inside the borders, the stacked items, the outlier frame, the error icon, then the
      /// selection overlay. The value must be an MLxWellData, because the border step casts it
      /// directly and the item loop reads it without a null check.
      /// </summary>
      protected override void Paint( Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts )
      {
         base.Paint( graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts );

         bool selected = false;


         if( PartPainted( paintParts, DataGridViewPaintParts.Border ) )
         {
            // When the well's component is null, SetBorderStyle is skipped, so the border flags
            // keep whatever the previous paint of this cell set and the grid's border style passes
            // through unchanged.
            Component c = ( (MLxWellData)value ).Object as Component;

            if( c != null )
            {
               SetBorderStyle( c, graphics, ref advancedBorderStyle, cellBounds );
            }

            // For a well component this runs after SetBorderStyle has set the style to None, so it
            // adds no grid border over the group lines already drawn.
            PaintBorder( graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle );
         }

         BorderWidths( advancedBorderStyle );

         // Shrinks the drawing area by 1 pixel, then by 2 more on each side that has a group
         // border, matching the 2-pixel pen in SetBorderStyle. Example: a 60x40 cell with top and
         // left borders gives a 57x37 area starting 2 pixels right of and 2 pixels below the
         // cell's corner.
         Rectangle focusBounds = cellBounds;
         focusBounds.Width -= 1;
         focusBounds.Height -= 1;

         if( top )
         {
            focusBounds.Y += 2;
            focusBounds.Height -= 2;
         }

         if( bottom )
         {
            focusBounds.Height -= 2;
         }

         if( left )
         {
            focusBounds.X += 2;
            focusBounds.Width -= 2;
         }

         if( right )
         {
            focusBounds.Width -= 2;
         }

         SolidBrush cellBackground = null;

         try
         {
            // Determine whether the cell has the focus.
            Point currentCell = DataGridView.CurrentCellAddress;

            bool cellCurrent = ( currentCell.X == ColumnIndex &&
                    currentCell.Y == rowIndex );

            // The style of the selection background depends on whether the cell is selected. 
            selected = ( ( cellState & DataGridViewElementStates.Selected ) != 0 );

            bool mouseOverCell = cellBounds.Contains( DataGridView.PointToClient( Control.MousePosition ) );

            if( PartPainted( paintParts, DataGridViewPaintParts.SelectionBackground ) && selected )
            {
               cellBackground = new SolidBrush( cellStyle.BackColor );
            }
            else
            {
               cellBackground = new SolidBrush( cellStyle.BackColor );
            }

            if( PartPainted( paintParts, DataGridViewPaintParts.Background ) )
            {
               if( cellBackground.Color.A == 255 )
               {
                  // Paint the background of the cell if it is opaque.
                  Rectangle background = focusBounds;

                  // Clipped so that only the part being repainted is filled.
                  background.Intersect( clipBounds );

                  graphics.FillRectangle( cellBackground, background );
               }
            } // end paint background


            // Saved before the margin is removed; the error icon is placed against this larger
            // rectangle.
            Rectangle componentBounds = focusBounds;

            // Removes the 3-pixel margin on every side; a cell too small to keep a positive width
            // and height draws no items.
            focusBounds.Inflate( -DATAGRIDVIEWRADIOBUTTONCELL_margin, -DATAGRIDVIEWRADIOBUTTONCELL_margin );


            if( focusBounds.Width > 0 && focusBounds.Height > 0 )
            {

               int totalItemsFittingFormattedValue = MasterPlexPlus_UIControls.CSMLxWellGridCell2.DATAGRIDVIEWRADIOBUTTONCELL_defaultMaxDisplayedItems;

               MLxWellData r = value as MLxWellData;
               // Number of items in the well value; the loop stops at this count or once the slot
               // height reaches zero.
               int rows = r.Count;


               if( totalItemsFittingFormattedValue > 0 )
               {
                  int buttonCell = 0;

                  Rectangle valBounds;
                  Rectangle valBoundsbkup = focusBounds;

                  // White base under all items, filled before the slot is reduced by one pixel in
                  // each dimension.
                  graphics.FillRectangle( new SolidBrush( Color.White ), valBoundsbkup );
                  valBoundsbkup.Width -= 1;
                  valBoundsbkup.Height -= 1;


                  // Each pass draws item buttonCell in the current slot, then moves the slot's top
                  // down by half its height and halves the height, so item 0 spans the whole area,
                  // item 1 the lower half, item 2 the lower quarter and so on. Example: with
                  // height 40, items start at offsets 0, 20, 30, 35 with heights 40, 20, 10, 5,
                  // and the loop ends once integer halving reaches 0.
                  while( buttonCell < rows && valBoundsbkup.Height > 0 )
                  {
                     if( PartPainted( paintParts, DataGridViewPaintParts.ContentBackground ) )
                     {
                        valBounds = valBoundsbkup;
                        // An item whose slot lies outside the clip rectangle is skipped, but the
                        // layout still advances for the next item.
                        valBounds.Intersect( clipBounds );
                        if( !valBounds.IsEmpty )
                        {
                           bool itemReadOnly = ( ( cellState & DataGridViewElementStates.ReadOnly ) != 0 );
                           bool itemSelected = false;

                           if( formattedValue != null )
                           {
                              // Any non-null formatted value marks every item as selected.
                              itemSelected = true;
                           }
                           // Items after the first get a dotted grey divider along the top of
                           // their slot and a split-colour fill, unless they are Intensity items,
                           // which paint their own fill in PaintItem.
                           if( buttonCell != 0 )
                           {
                              Pen p = new Pen( Color.FromArgb( 128, 128, 128 ) );
                              p.DashStyle = DashStyle.Dot;
                              p.Width = 2;
                              Rectangle valBoundsMinusSplit = new Rectangle();
                              valBoundsMinusSplit.Location = new Point( valBoundsbkup.Location.X, valBoundsbkup.Location.Y );
                              valBoundsMinusSplit.Size = new Size( valBoundsbkup.Size.Width, valBoundsbkup.Size.Height + 1 );

                              if( r.GetOrderedType( buttonCell ) != WellEditType.Intensity )
                              {
                                 graphics.DrawLine( p, valBoundsbkup.X, valBoundsbkup.Y, valBoundsbkup.X + valBoundsMinusSplit.Width, valBoundsbkup.Y );
                                 graphics.FillRectangle( new SolidBrush( m_SplitColor ), valBoundsMinusSplit );
                              }
                           }

                           // The focus argument is true only for the current cell, when
                           // focusedItemIndex equals this item and the Focus part is being
                           // painted.
                           this.PaintItem( graphics, valBoundsbkup, rowIndex, buttonCell, cellStyle,
                              itemReadOnly, itemSelected, mouseOverCell, cellCurrent && ( focusedItemIndex == buttonCell ) && PartPainted( paintParts, DataGridViewPaintParts.Focus ), value );

                        }
                     }


                     buttonCell++;

                     valBoundsbkup.Y = valBoundsbkup.Y + ( valBoundsbkup.Height / ( 2 ) );
                     valBoundsbkup.Height = valBoundsbkup.Height / 2;

                  } // end while loop
               }
            }

            // The frame is inset 1 pixel from the content area and drawn as four separate lines;
            // the -3 sizes keep its right and bottom edges inside that area.
            if( m_ShowOutlier )
            {
               Pen subpen = new Pen( new SolidBrush( Color.Red ) );
               int x = focusBounds.X + 1;
               int y = focusBounds.Y + 1;
               int width = focusBounds.Width - 3;
               int height = focusBounds.Height - 3;

               graphics.DrawLine( subpen, new Point( x, y ), new Point( x + width, y ) );
               graphics.DrawLine( subpen, new Point( x + width, y ), new Point( x + width, y + height ) );
               graphics.DrawLine( subpen, new Point( x + width, y + height ), new Point( x, y + height ) );
               graphics.DrawLine( subpen, new Point( x, y ), new Point( x, y + height ) );

            }

            // Paint the error icon if needed
            if( PartPainted( paintParts, DataGridViewPaintParts.ErrorIcon ) )
            {
               // The icon is skipped while this cell is the current one and in edit mode.
               if( !cellCurrent || !DataGridView.IsCurrentCellInEditMode )
               {
                  if( DataGridView.ShowCellErrors )
                  {
                     PaintErrorIcon( graphics, clipBounds, componentBounds, errorText );
                  }
               }
            }
         }
         finally
         {
            // Runs even when drawing throws, so the background brush is always released.
            if( cellBackground != null )
            {
               cellBackground.Dispose();
            }
         }

         // Drawn after everything else and over the full cell bounds, borders included, so a
         // selection tints the whole cell.
         if( m_PseudoSelect || selected )
         {
            //Paint transparent color to show selection
            graphics.FillRectangle( new SolidBrush( m_PseudoSelectColor ), cellBounds );
         }
      }

      /// <summary>
      /// Draws one item according to its ordered type and value. Text kinds are drawn right-aligned
      /// on a single line one font height plus 1 pixel tall, placed 3 pixels below the slot's top;
      /// the rest of the slot stays blank.
      /// </summary>
      private void PaintItem( Graphics graphics, Rectangle valBounds, int rowIndex, int itemIndex, DataGridViewCellStyle cellStyle, bool itemReadOnly, bool itemSelected, bool mouseOverCell, bool paintFocus, object value )
      {
         MLxWellData r = value as MLxWellData;
         string ElementValue = r.GetOrderedValue( itemIndex );
         WellEditType e = r.GetOrderedType( itemIndex );


         Rectangle valBounds2 = new Rectangle( valBounds.Left, valBounds.Top + DATAGRIDVIEWRADIOBUTTONCELL_margin, valBounds.Width, cellStyle.Font.Height + 1 );

         if( e == WellEditType.TextBoxRead || e == WellEditType.TextBoxStringWrite )
         {
            StringFormat labelSF = new StringFormat();


            using( labelSF )
            {
               labelSF.Alignment = StringAlignment.Far;

               graphics.DrawString( ElementValue, cellStyle.Font, new SolidBrush( cellStyle.ForeColor ), valBounds2, labelSF );
            }
         }
         else if( e == WellEditType.TextBoxNumericWrite )
         {
            StringFormat labelSF = new StringFormat();

            using( labelSF )
            {
               labelSF.Alignment = StringAlignment.Far;

               graphics.DrawString( ElementValue, cellStyle.Font, new SolidBrush( cellStyle.ForeColor ), valBounds2, labelSF );
            }
         }
         else if( e == WellEditType.CheckBoxRead || e == WellEditType.CheckBoxWrite )
         {
            // Centres the glyph horizontally by subtracting its width from the slot width and
            // halving the rest. Example: a 50-pixel slot and a 13-pixel glyph put the box 18
            // pixels in.
            Point point = new Point( valBounds2.X + ( valBounds2.Width - CheckBoxRenderer.GetGlyphSize( graphics, CheckBoxState.CheckedNormal ).Width ) / 2, valBounds2.Y );

            // The value must be text that bool.Parse accepts, such as True or False, or this
            // throws. The disabled states are used for both read and write types, so the box
            // always shows greyed out.
            CheckBoxState Cstate = bool.Parse( ElementValue ) ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled;

            CheckBoxRenderer.DrawCheckBox( graphics, point, Cstate );
         }
         else if( e == WellEditType.ColorTextWrite || e == WellEditType.ColorTextRead )
         {
            StringFormat labelSF = new StringFormat();
            using( labelSF )
            {
               labelSF.Alignment = StringAlignment.Far;

               // The text colour comes from IntensityOne, not from the cell style.
               graphics.DrawString( ElementValue, cellStyle.Font, new SolidBrush( IntensityOne ), valBounds2, labelSF );
            }
         }
         else if( e == WellEditType.Intensity )
         {
            FenleLinUtils m_utils = new FenleLinUtils();
            Rectangle valBoundsPlus1 = new Rectangle();
            valBoundsPlus1.Location = new Point( valBounds.Location.X , valBounds.Location.Y);
            // The block is 2 pixels wider and 3 pixels taller than the slot it is given.
            valBoundsPlus1.Size = new Size( valBounds.Size.Width + 2, valBounds.Size.Height + 3 );

            // Once IntensityTwo is set to a non-empty colour, it takes precedence over
            // IntensityOne.
            if( IntensityTwo.IsEmpty )
            {
               graphics.FillRectangle( new SolidBrush( IntensityOne ), valBoundsPlus1 );
            }
            else
            {
               graphics.FillRectangle( new SolidBrush( IntensityTwo ), valBoundsPlus1 );
            }
         }
      }

      /// <summary>
      /// True when any bit of paintPart is set in paintParts.
      /// </summary>
      private static bool PartPainted( DataGridViewPaintParts paintParts, DataGridViewPaintParts paintPart )
      {
         return ( paintParts & paintPart ) != 0;
      }

      /// <summary>
      /// These empty overrides keep the base cell's mouse enter and leave handling from running.
      /// </summary>
      protected override void OnMouseEnter( int rowIndex )
      {
      }

      protected override void OnMouseLeave( int rowIndex )
      {
      }





      /// <summary>
      /// The editing control must be a CSMLxWellGridCellControl, as EditType declares, and it
      /// receives the whole MLxWellData value rather than formatted text.
      /// </summary>
      public override void InitializeEditingControl( int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle )
      {
         base.InitializeEditingControl( rowIndex, initialFormattedValue, dataGridViewCellStyle );
         CSMLxWellGridCellControl editboxControl = DataGridView.EditingControl as CSMLxWellGridCellControl;
         editboxControl.Value = Value as MLxWellData;
      }

      /// <summary>
      /// Read when dividers between items are painted, so a change shows at the next paint.
      /// </summary>
      public void SetSplitColor( Color c )
      {
         m_SplitColor = c;
      }

      public void SetBorderColor( Color c )
      {
         m_BorderColor = c;
      }


      /// <summary>
      /// Decides which edges of the well get a group outline and draws them with a 2-pixel pen in
      /// the border colour. Row and column stored in the well are 1-based, and each field is parsed
      /// with int.Parse, which throws on non-numeric text. Example: a well at row 2, column 3 is
      /// compared with Rows[0].Cells[2] above, Rows[2].Cells[2] below, Rows[1].Cells[1] on the left
      /// and Rows[1].Cells[3] on the right.
      /// </summary>
      void SetBorderStyle( Component well, Graphics graphics, ref DataGridViewAdvancedBorderStyle borderstyle, Rectangle bounds )
      {

         Component contents = well.GetChildByKey( (int)WellKey.WellData );
         int wellrow = int.Parse( ( (Leaf)contents.GetChildByKey( (int)WellKey.Row ) ).Value.ToString() );
         int wellcolumn = int.Parse( ( (Leaf)contents.GetChildByKey( (int)WellKey.Column ) ).Value.ToString() );

         int samplegroup = int.Parse( ( (Leaf)contents.GetChildByKey( (int)WellKey.SampleIndex ) ).Value.ToString() );
         int wellgroup = int.Parse( ( (Leaf)contents.GetChildByKey( (int)WellKey.WellGroup ) ).Value.ToString() );

         // -1 stands for no neighbour. This path runs only when wellgroup is 0 or more, so a
         // missing neighbour never matches and that edge is outlined along the grid's outer
         // boundary.
         int leftSampleGroup = -1;
         int rightSampleGroup = -1;
         int topSampleGroup = -1;
         int bottomSampleGroup = -1;

         int leftGroupID = -1;
         int rightGroupID = -1;
         int topGroupID = -1;
         int bottomGroupID = -1;


         int tempRow;
         int tempColumn;

         Component surroundingWell;




         // Wells with a negative group get no outline at all, and all their border flags are
         // cleared.
         if( wellgroup >= 0 )
         {
            if( wellrow > 1 )
            {
               tempRow = wellrow - 2;
               tempColumn = wellcolumn - 1;

               surroundingWell = ( (MLxWellData)DataGridView.Rows[ tempRow ].Cells[ tempColumn ].Value ).Object as Component;
               if( surroundingWell != null )
               {
                  topSampleGroup = int.Parse( ( (Leaf)surroundingWell.GetChildByKey( (int)WellKey.SampleIndex ) ).Value.ToString() );
                  topGroupID = int.Parse( ( (Leaf)surroundingWell.GetChildByKey( (int)WellKey.WellGroup ) ).Value.ToString() );


               }
            }

            // The row below exists when the 1-based row is less than RowCount; its 0-based index
            // is wellrow.
            if( wellrow < DataGridView.RowCount )
            {
               tempRow = wellrow;
               tempColumn = wellcolumn - 1;

               surroundingWell = ( (MLxWellData)DataGridView.Rows[ tempRow ].Cells[ tempColumn ].Value ).Object as Component;
               if( surroundingWell != null )
               {
                  bottomSampleGroup = int.Parse( ( (Leaf)surroundingWell.GetChildByKey( (int)WellKey.SampleIndex ) ).Value.ToString() );
                  bottomGroupID = int.Parse( ( (Leaf)surroundingWell.GetChildByKey( (int)WellKey.WellGroup ) ).Value.ToString() );

                     
               }
            }

            if( wellcolumn > 1 )
            {
               tempRow = wellrow - 1;
               tempColumn = wellcolumn - 2;

               surroundingWell = ( (MLxWellData)DataGridView.Rows[ tempRow ].Cells[ tempColumn ].Value ).Object as Component;
               if( surroundingWell != null )
               {
                  leftSampleGroup = int.Parse( ( (Leaf)surroundingWell.GetChildByKey( (int)WellKey.SampleIndex ) ).Value.ToString() );
                  leftGroupID = int.Parse( ( (Leaf)surroundingWell.GetChildByKey( (int)WellKey.WellGroup ) ).Value.ToString() );
               }
            }

            if( wellcolumn < DataGridView.ColumnCount )
            {
               tempRow = wellrow - 1;
               tempColumn = wellcolumn;

               surroundingWell = ( (MLxWellData)DataGridView.Rows[ tempRow ].Cells[ tempColumn ].Value ).Object as Component;
               if( surroundingWell != null )
               {
                  rightSampleGroup = int.Parse( ( (Leaf)surroundingWell.GetChildByKey( (int)WellKey.SampleIndex ) ).Value.ToString() );
                  rightGroupID = int.Parse( ( (Leaf)surroundingWell.GetChildByKey( (int)WellKey.WellGroup ) ).Value.ToString() );
               }
            }


            // Turns off the grid's own border so that only the group lines drawn below appear,
            // then rebuilds all four flags from scratch.
            borderstyle.All = DataGridViewAdvancedCellBorderStyle.None;
            top = false;
            bottom = false;
            right = false;
            left = false;

            Pen p = new Pen( m_BorderColor, 2 );

            // An edge is outlined when the neighbour differs in sample index or in well group, so
            // wells that share both form one outlined block.
            if( samplegroup != bottomSampleGroup || wellgroup != bottomGroupID )
            {
               bottom = true;
               // Bottom and right lines sit 2 pixels in from the far edge, so the 2-pixel pen
               // stays inside the cell.
               graphics.DrawLine( p, new Point( bounds.X, bounds.Y + bounds.Height - 2 ), new Point( bounds.X + bounds.Width - 2, bounds.Y + bounds.Height - 2 ) );

            }

            if( samplegroup != topSampleGroup || wellgroup != topGroupID )
            {
               top = true;
               graphics.DrawLine( p, new Point( bounds.X, bounds.Y ), new Point( bounds.X + bounds.Width - 2, bounds.Y ) );


            }

            if( samplegroup != leftSampleGroup || wellgroup != leftGroupID )
            {
               left = true;
               graphics.DrawLine( p, new Point( bounds.X, bounds.Y ), new Point( bounds.X, bounds.Y + bounds.Height - 2 ) );


            }

            if( samplegroup != rightSampleGroup || wellgroup != rightGroupID )
            {
               right = true;
               graphics.DrawLine( p, new Point( bounds.X + bounds.Width - 2, bounds.Y ), new Point( bounds.X + bounds.Width - 2, bounds.Y + bounds.Height - 2 ) );


            }
            bounds.Width -= 1;
            bounds.Height -= 1;
         }
         else
         {
            borderstyle.All = DataGridViewAdvancedCellBorderStyle.None;
            top = false;
            bottom = false;
            right = false;
            left = false;
         }
      }

      /// <summary>
      /// Type of the control the grid creates for editing; InitializeEditingControl casts to it.
      /// </summary>
      public override Type EditType
      {
         get { return typeof( CSMLxWellGridCellControl ); }
      }

      public override Type ValueType
      {
         get { return typeof( MLxWellData ); }
      }

      /// <summary>
      /// The formatted value has the same MLxWellData type as the stored value.
      /// </summary>
      public override Type FormattedValueType
      {
         get
         {
            return typeof( MLxWellData );
         }
      }
   }
}
