using System;
using System.Security.Cryptography.X509Certificates;

/// <summary>
/// The server certificate of an SSL connection, raised by an IWSDriver for its listener to judge;
/// the listener sets the driver's isValidCert.
/// </summary>
public class WSCertEventArgs : EventArgs {
	public X509Certificate Certificate { get; private set; }

	public WSCertEventArgs(X509Certificate certificate) {
		Certificate = certificate;
	}
}
