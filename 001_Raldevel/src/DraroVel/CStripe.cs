/*
 * A clickable strip control that shows or hides a list of other controls. Each click flips the
 * click flag, repaints, and toggles Visible on every non-null control in the list. Painting draws
 * an arrow chosen by the Dock side and that flag. While the mouse is inside, the background is
 * tinted LightSteelBlue until the mouse leaves. The list is stored by reference, so the caller and
 * the strip share the same ArrayList.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace DraroVel 
{
  	public class CStripe : System.Windows.Forms.Control
  	{
    	private System.Windows.Forms.ImageList imageListLR;
    	private System.Windows.Forms.ImageList imageListTB;
    	private System.ComponentModel.IContainer components;
    	private ArrayList hideShowControls_ = new ArrayList();
    	private bool click = false;
    	private bool capture = false;
    	private bool firstTime = false;
    	private Image pointToLeft = null;
    	private Image pointToRight = null;
    	private Image pointToTop= null;
    	private Image pointToBottom = null;
    	/// <summary>
    	/// Background colour restored after hovering; it is captured again on every mouse enter.
    	/// </summary>
    	private Color oldBackColor = SystemColors.Control;

    	public CStripe()
    	{
        	InitializeComponent();
        	// The first and second images of each resource list give the two arrow directions for
        	// that axis.
        	pointToLeft   = imageListLR.Images [0];
        	pointToRight  = imageListLR.Images [1];
        	pointToTop    = imageListTB.Images [0];
        	pointToBottom = imageListTB.Images [1];
    	}

    	public CStripe(System.Collections.ArrayList controls_)
    	{
        	hideShowControls_ = controls_;
        	InitializeComponent ();
        	pointToLeft   = imageListLR.Images [0];
        	pointToRight  = imageListLR.Images [1];
        	pointToTop    = imageListTB.Images [0];
        	pointToBottom = imageListTB.Images [1];
    	}

    	protected override void OnResize(EventArgs e)
    	{
        	Invalidate();
    	}

    	protected override void OnPaint(PaintEventArgs e)
    	{
        	Graphics gr = e.Graphics;
        	if (capture) 
            	BackColor = Color.LightSteelBlue;
        	else
            	BackColor = oldBackColor;

        	// Arrows are drawn only when the strip is docked Left or Bottom. Left draws a 5x9
        	// image at x=1 with its top at Height/2, so a 200-pixel strip puts it at y=100. Bottom
        	// draws a 9x5 image at y=1 with its left edge at Width/2. Any other dock style gets no
        	// arrow.
        	if (Dock == DockStyle.Left)
        	{
            	if (click) 
                	gr.DrawImage (pointToRight,1,Height/2,5,9);
            	else
                	gr.DrawImage (pointToLeft,1,Height/2,5,9);
        	}
        	else if (Dock == DockStyle.Bottom)
        	{
            	if (click) 
                	gr.DrawImage (pointToTop,Width/2,1,9,5);
            	else
                	gr.DrawImage (pointToBottom,Width/2,1,9,5);
        	}
			base.OnPaint (e);
    	}

    	protected override void OnMouseEnter(EventArgs e)
    	{
        	oldBackColor = BackColor;
    	}

    	protected override void OnMouseMove(MouseEventArgs e)
    	{
        	// firstTime makes the highlight and repaint happen once per entry rather than on every
        	// mouse move; OnMouseLeave resets it.
        	if (ClientRectangle.Contains (new Point (e.X, e.Y)) && (!firstTime ))
        	{
            	firstTime = true;
            	capture = true;
            	Invalidate ();
        	}
    	}

    	protected override void OnMouseLeave(EventArgs e)
    	{
        	firstTime = false;
        	capture   = false;
        	Invalidate ();
    	}

    	protected override void OnClick(EventArgs e)
    	{
        	click = !click;
        	Invalidate ();
        	// Each control flips from its own current state, so two controls that start in
        	// opposite states stay opposite after a click.
        	foreach (System.Windows.Forms.Control control in hideShowControls_)
        	{
            	if (control != null)
            	{
                	if (control.Visible)
                    	control.Hide ();
                	else
                    	control.Show ();
            	}
        	}
         	base.OnClick(e);
    	}

    	private void InitializeComponent()
    	{
        	this.components = new System.ComponentModel.Container();
        	System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CStripe));
			this.imageListLR = new System.Windows.Forms.ImageList(this.components);
			this.imageListTB = new System.Windows.Forms.ImageList(this.components);
			this.imageListLR.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageListLR.ImageSize = new System.Drawing.Size(5, 9);
			this.imageListLR.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLR.ImageStream")));
			this.imageListLR.TransparentColor = System.Drawing.Color.White;
			// 
			// imageListTB
			// 
			this.imageListTB.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageListTB.ImageSize = new System.Drawing.Size(9, 5);
			this.imageListTB.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTB.ImageStream")));
			this.imageListTB.TransparentColor = System.Drawing.Color.White;
    	}

    	public bool isClick
    	{
        	get
        	{
            	return click;
        	}
        	set
        	{
            	// Setting the flag neither repaints nor toggles any controls.
            	click = value;
        	}
    	}

    	public void clickStripe (EventArgs e)
    	{
        	// Runs the full click path, which toggles the controls and raises the base Click
        	// event.
        	OnClick(e);
    	}

		public System.Collections.ArrayList HideShowControls
    	{
        	get
        	{
            	return hideShowControls_;
        	}
        	set
        	{
            	hideShowControls_ = value;
        	}
    	}
	}
}
