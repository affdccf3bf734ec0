/*
 * Declares the callback that takes exceptions thrown inside game callbacks.
 */
using System;

namespace Bralefen.User
{
	public delegate void ExceptionHandler(Exception e);
}
