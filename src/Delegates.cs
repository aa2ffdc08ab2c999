/*
 * The event types the forms and CTestProgress raise. Each takes the sender and either plain
 * EventArgs or AutoTestEventArgs, as the handlers FormMain, Form1 and FormQuest attach expect.
 */
namespace AutoTest
{
	using System;

	public delegate void LogonEventHandler(object sender, AutoTestEventArgs e);
	public delegate void QuestionEventHandler(object sender, AutoTestEventArgs e);
	public delegate void ReviewEventHandler(object sender, EventArgs e);
	public delegate void ClosedEventHandler(object sender, EventArgs e);
	public delegate void TimeoutEventHandler(object sender, EventArgs e);
	public delegate void ReturnToWelcomeEventHandler(object sender, AutoTestEventArgs e);
	public delegate void StartTestHandler(object sender, EventArgs e);
	public delegate void ResumeTestHandler(object sender, EventArgs e);
	public delegate void ReviewAllEventHandler(object sender, EventArgs e);
	public delegate void ReviewIncompleteEventHandler(object sender, EventArgs e);
	public delegate void ReviewFlaggedEventHandler(object sender, EventArgs e);
	public delegate void EndTestEventHandler(object sender, EventArgs e);
	public delegate void RepeatTestEventHandler(object sender, AutoTestEventArgs e);
	public delegate void ReviewErrorsEventHandler(object sender, AutoTestEventArgs e);
	public delegate void DisplayEventHandler(object sender, AutoTestEventArgs e);
	public delegate void ProgressCallback(object sender, EventArgs e);
}
