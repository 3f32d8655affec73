// The host's part, as the phone head does it: start the app on the (stand-in) phone.
FormsHost.Phone.RunConsole(() => new VelbeTo.App());
