using System;
using System.ComponentModel;
using System.Drawing;

using BrameRo.Utilities;

namespace BrameRo.Controls
{
   /// <summary>
   /// Summary description for ToolButton.
   /// </summary>
   public class ToolButton : Dialog.DialogButton
   {
      #region Members

      private IContainer components;

      private Image _buttonImage;
      private Image _shrunkButtonImage;

      #endregion Members

      #region Construction / Destruction

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         if( disposing && (components != null) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent( )
      {
			// 
			// ToolButton
			//
			this.SuspendLayout();

         #region Simple Stuff
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClickOpacityMax = 255;
			this.ClickOpacityStep = 50;
			this.DefaultOpacity = 80;
			this.HoverOpacityMax = 224;
			this.HoverOpacityMin = 32;
         this.Name = "ToolButton";
			this.Size = new System.Drawing.Size(48, 45);
			#endregion

         #region Useful Events
         // Wire-up the events, so that we can control the events.
         this.Load +=new EventHandler(ToolButton_Load);
         #endregion

         this.ResumeLayout( false );
      }

      public ToolButton( )
         :  base()
      {
         // Required for Windows Form Designer support
         InitializeComponent();
      }

      #endregion Construction / Destruction

      #region Event Manipulation

      private void ToolButton_Load( object sender, EventArgs e )
      {
      }

      #endregion Event Manipulation

      #region Property Accessors for Base classes
      /// <summary>
      /// Makes sure that the size of the control changes when the indiviual
      /// images sizes are specified.
      /// </summary>
      [Category("Appearance"), Browsable(true), DefaultValueAttribute(null)]
      [Description("The image to use when the button is normal size.")]
      public Image ButtonImage
      {
         get { return _buttonImage; }
         set
         {
            _buttonImage = value;
            // A null image leaves the current size unchanged.
            if( _buttonImage != null )
            {
               // The control is 4 pixels larger than its image in each direction, so a 40x37 image
               // gives a 44x41 button. ResizeChildControls adds the same margin, so keep the two
               // equal.
               Width = _buttonImage.Width+4;
               Height= _buttonImage.Height+4;
            }
         }
      }

      /// <summary>
      /// Makes sure that the size of the control changes when the indiviual
      /// images sizes are specified.
      /// </summary>
      [Category("Appearance"), Browsable(true), DefaultValueAttribute(null)]
      [Description("The image to use when the button is shrunk size.")]
      public Image ShrunkButtonImage
      {
         get { return _shrunkButtonImage; }
         set { _shrunkButtonImage = value; }
      }
      #endregion Property Accessors for Base classes

      #region Property Accessors

      #endregion Property Accessors

      #region Overridden Methods

      /// <summary>
      /// Makes sure that the size of the control changes when different
      /// images are used because of different states.
      /// </summary>
      /// <param name="state"></param>
      public override void ResizeChildControls(Utilities.Classes.Layers.BaseState state,
                                               Utilities.Classes.Layers.StateDirection direction)
      {
         switch( state )
         {
            case Utilities.Classes.Layers.BaseState.Shrunk:
               // Without a shrunk image, the button keeps its present size when its panel shrinks.
               if( _shrunkButtonImage != null )
               {
                  Width = _shrunkButtonImage.Width+4;
                  Height= _shrunkButtonImage.Height+4;
               }
               break;
            case Utilities.Classes.Layers.BaseState.Full:
            {
               if( _buttonImage != null )
               {
                  Width = _buttonImage.Width+4;
                  Height= _buttonImage.Height+4;
               }
               break;
            }
         }
      }

      public override void Draw(Graphics g)
      {
         // Nothing is painted while the dialog is shrinking, not even the base drawing.
         if( IsDialogShrinking )
            return;

         // In the Shrunk state only the shrunk image is used, so a missing shrunk image shows the
         // placeholder even when ButtonImage is set.
         Image image = _buttonImage;

         // Adjust the image size to whatever size we are suppose
         // to display, when we are being animated.
         if( DialogState == Utilities.Classes.Layers.BaseState.Shrunk )
            image = _shrunkButtonImage;

         // Use default controls to render us.
         base.Draw(g);

         // The placeholder is drawn after the base so that it stays visible on top.
         if( image == null )
         {
            g.DrawRectangle(new Pen(Color.Aquamarine), ControlRect );
            g.DrawString( "ButtonImage not specified",
                          new Font("Arial Narrow", 8f),
                          new SolidBrush(Color.White),
                          ControlRect);
            return;
         }

         // A pressed button draws the image one pixel down and to the right at the same size, so
         // it looks pushed in.
         if( IsMouseDown != false )
         {
            Rectangle r = new Rectangle( ControlCanvas.X + 1,
                                         ControlCanvas.Y + 1,
                                         ControlCanvas.Width,
                                         ControlCanvas.Height);

            // Pressed and hovering both use the sum of the dialog hover and control box opacities.
            GraphicsUtility.DrawTransparentImage(
               g, image, r, DialogHoverOpacity + DialogControlBoxOpacity);
         }
         else if( IsDialogHovering || IsHovering )
         {
            GraphicsUtility.DrawTransparentImage(
               g, image, ControlCanvas, DialogHoverOpacity + DialogControlBoxOpacity);
         }
         else if(DefaultOpacity > 0)
         {
            // With DefaultOpacity at zero, an idle button shows only the base drawing.
            GraphicsUtility.DrawTransparentImage(
               g, image, ControlCanvas, DefaultOpacity);
         }
      }
      #endregion Overridden Methods
   }
}
