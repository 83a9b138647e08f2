using System;
using System.Net;
using System.Net.Sockets;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Common
{
    public class WOLClass: UdpClient
    {
        public WOLClass()
        { 
        }

        public void SetClientToBrodcastMode() 
        { 
            //Only if we are in Active mode 
            if (this.Active) 
                this.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1); 
        }

        /// <summary>
        /// Sends a magic packet: six 0xFF bytes then the MAC repeated 16 times, 102 bytes in total.
        /// </summary>
        public void WakeUp(string serverMacAddress) 
        { 
            //WOL packet is sent over UDP 255.255.255.255:12287. 
            Connect(new IPAddress(0xffffffff), 0x2fef);

            //Set socket to allow broadcast. 
            SetClientToBrodcastMode(); 

            //Building WOL payload with 6x0xFF followed by the Server MAC address 16 times 
            byte[] packet = new byte[(6 + 16 * 6)];

            for (int i = 0; i < 6; i++) packet[i] = 0xFF;

            for (int i = 0; i < 16; i++) 
                for (int j = 0; j < 6; j++) 
                    packet[6 + i * 6 + j] = (byte)Convert.ToInt32(DorneZa.Utilities.NetworkStringExtensions.MacDigits(serverMacAddress)[j], 16); 

            Send(packet, packet.Length); 
        }        
    }
}
