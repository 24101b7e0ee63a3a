// Stand-in for the EZ GUI asset: EZInputDelegate.
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
