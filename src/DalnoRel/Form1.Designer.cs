namespace DalnoRel
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gb_bootloader = new System.Windows.Forms.GroupBox();
            this.lb_device = new System.Windows.Forms.Label();
            this.lb_firmware = new System.Windows.Forms.Label();
            this.bt_open = new System.Windows.Forms.Button();
            this.bt_program = new System.Windows.Forms.Button();
            this.bt_erase = new System.Windows.Forms.Button();
            this.bt_reset = new System.Windows.Forms.Button();
            this.bt_restart_loader = new System.Windows.Forms.Button();
            this.pb_loadprogress = new System.Windows.Forms.ProgressBar();
            this.gb_application = new System.Windows.Forms.GroupBox();
            this.lb_fw_version = new System.Windows.Forms.Label();
            this.bt_reset_to_loader = new System.Windows.Forms.Button();
            this.bt_reset_app = new System.Windows.Forms.Button();
            this.bt_action = new System.Windows.Forms.Button();
            this.tb_command = new System.Windows.Forms.TextBox();
            this.bt_send = new System.Windows.Forms.Button();
            this.gb_settings = new System.Windows.Forms.GroupBox();
            this.gb_wifi = new System.Windows.Forms.GroupBox();
            this.rb_smart_config = new System.Windows.Forms.RadioButton();
            this.rb_manual_config = new System.Windows.Forms.RadioButton();
            this.lb_ssid = new System.Windows.Forms.Label();
            this.tb_ssid = new System.Windows.Forms.TextBox();
            this.lb_pass_type = new System.Windows.Forms.Label();
            this.cb_pass_type = new System.Windows.Forms.ComboBox();
            this.lb_pass = new System.Windows.Forms.Label();
            this.tb_pass = new System.Windows.Forms.TextBox();
            this.bt_write_wifi = new System.Windows.Forms.Button();
            this.lb_status = new System.Windows.Forms.Label();
            this.gb_host = new System.Windows.Forms.GroupBox();
            this.rb_host_domain = new System.Windows.Forms.RadioButton();
            this.rb_host_ip = new System.Windows.Forms.RadioButton();
            this.lb_host = new System.Windows.Forms.Label();
            this.tb_host = new System.Windows.Forms.TextBox();
            this.lb_port = new System.Windows.Forms.Label();
            this.tb_port = new System.Windows.Forms.TextBox();
            this.bt_write_host = new System.Windows.Forms.Button();
            this.lb_status_host = new System.Windows.Forms.Label();
            this.bt_load = new System.Windows.Forms.Button();
            this.bt_defaults = new System.Windows.Forms.Button();
            this.lb_networks = new System.Windows.Forms.Label();
            this.lst_networks = new System.Windows.Forms.ListBox();
            this.rtb_log = new System.Windows.Forms.RichTextBox();
            this.rtb_settings = new System.Windows.Forms.RichTextBox();
            this.gb_bootloader.SuspendLayout();
            this.gb_application.SuspendLayout();
            this.gb_settings.SuspendLayout();
            this.gb_wifi.SuspendLayout();
            this.gb_host.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_bootloader
            // 
            this.gb_bootloader.Controls.Add(this.lb_device);
            this.gb_bootloader.Controls.Add(this.lb_firmware);
            this.gb_bootloader.Controls.Add(this.bt_open);
            this.gb_bootloader.Controls.Add(this.bt_program);
            this.gb_bootloader.Controls.Add(this.bt_erase);
            this.gb_bootloader.Controls.Add(this.bt_reset);
            this.gb_bootloader.Controls.Add(this.bt_restart_loader);
            this.gb_bootloader.Controls.Add(this.pb_loadprogress);
            this.gb_bootloader.Enabled = false;
            this.gb_bootloader.Location = new System.Drawing.Point(12, 12);
            this.gb_bootloader.Name = "gb_bootloader";
            this.gb_bootloader.Size = new System.Drawing.Size(430, 212);
            this.gb_bootloader.TabIndex = 0;
            this.gb_bootloader.TabStop = false;
            this.gb_bootloader.Text = "Bootloader";
            // 
            // lb_device
            // 
            this.lb_device.AutoSize = true;
            this.lb_device.Location = new System.Drawing.Point(10, 22);
            this.lb_device.Name = "lb_device";
            this.lb_device.TabIndex = 0;
            this.lb_device.Text = "Device: Not Connected";
            // 
            // lb_firmware
            // 
            this.lb_firmware.AutoSize = true;
            this.lb_firmware.Location = new System.Drawing.Point(10, 92);
            this.lb_firmware.Name = "lb_firmware";
            this.lb_firmware.TabIndex = 1;
            this.lb_firmware.Text = "Firmware Load Status: No File";
            // 
            // bt_open
            // 
            this.bt_open.Location = new System.Drawing.Point(10, 115);
            this.bt_open.Name = "bt_open";
            this.bt_open.Size = new System.Drawing.Size(100, 27);
            this.bt_open.TabIndex = 2;
            this.bt_open.Text = "Open HEX";
            this.bt_open.UseVisualStyleBackColor = true;
            this.bt_open.Click += new System.EventHandler(this.bt_open_Click);
            // 
            // bt_program
            // 
            this.bt_program.Enabled = false;
            this.bt_program.Location = new System.Drawing.Point(116, 115);
            this.bt_program.Name = "bt_program";
            this.bt_program.Size = new System.Drawing.Size(100, 27);
            this.bt_program.TabIndex = 3;
            this.bt_program.Text = "Program";
            this.bt_program.UseVisualStyleBackColor = true;
            this.bt_program.Click += new System.EventHandler(this.bt_program_Click);
            // 
            // bt_erase
            // 
            this.bt_erase.Location = new System.Drawing.Point(222, 115);
            this.bt_erase.Name = "bt_erase";
            this.bt_erase.Size = new System.Drawing.Size(100, 27);
            this.bt_erase.TabIndex = 4;
            this.bt_erase.Text = "Erase";
            this.bt_erase.UseVisualStyleBackColor = true;
            this.bt_erase.Click += new System.EventHandler(this.bt_erase_Click);
            // 
            // bt_reset
            // 
            this.bt_reset.Location = new System.Drawing.Point(10, 148);
            this.bt_reset.Name = "bt_reset";
            this.bt_reset.Size = new System.Drawing.Size(150, 27);
            this.bt_reset.TabIndex = 5;
            this.bt_reset.Text = "Start Application";
            this.bt_reset.UseVisualStyleBackColor = true;
            this.bt_reset.Click += new System.EventHandler(this.bt_reset_Click);
            // 
            // bt_restart_loader
            // 
            this.bt_restart_loader.Location = new System.Drawing.Point(166, 148);
            this.bt_restart_loader.Name = "bt_restart_loader";
            this.bt_restart_loader.Size = new System.Drawing.Size(156, 27);
            this.bt_restart_loader.TabIndex = 6;
            this.bt_restart_loader.Text = "Restart Bootloader";
            this.bt_restart_loader.UseVisualStyleBackColor = true;
            this.bt_restart_loader.Click += new System.EventHandler(this.bt_restart_loader_Click);
            // 
            // pb_loadprogress
            // 
            this.pb_loadprogress.Location = new System.Drawing.Point(10, 184);
            this.pb_loadprogress.Name = "pb_loadprogress";
            this.pb_loadprogress.Size = new System.Drawing.Size(410, 18);
            this.pb_loadprogress.TabIndex = 7;
            // 
            // gb_application
            // 
            this.gb_application.Controls.Add(this.lb_fw_version);
            this.gb_application.Controls.Add(this.bt_reset_to_loader);
            this.gb_application.Controls.Add(this.bt_reset_app);
            this.gb_application.Controls.Add(this.bt_action);
            this.gb_application.Controls.Add(this.tb_command);
            this.gb_application.Controls.Add(this.bt_send);
            this.gb_application.Enabled = false;
            this.gb_application.Location = new System.Drawing.Point(12, 232);
            this.gb_application.Name = "gb_application";
            this.gb_application.Size = new System.Drawing.Size(430, 126);
            this.gb_application.TabIndex = 1;
            this.gb_application.TabStop = false;
            this.gb_application.Text = "Application";
            // 
            // lb_fw_version
            // 
            this.lb_fw_version.AutoSize = true;
            this.lb_fw_version.Location = new System.Drawing.Point(10, 22);
            this.lb_fw_version.Name = "lb_fw_version";
            this.lb_fw_version.TabIndex = 0;
            this.lb_fw_version.Text = "";
            // 
            // bt_reset_to_loader
            // 
            this.bt_reset_to_loader.Location = new System.Drawing.Point(10, 45);
            this.bt_reset_to_loader.Name = "bt_reset_to_loader";
            this.bt_reset_to_loader.Size = new System.Drawing.Size(150, 27);
            this.bt_reset_to_loader.TabIndex = 1;
            this.bt_reset_to_loader.Text = "Reset To Bootloader";
            this.bt_reset_to_loader.UseVisualStyleBackColor = true;
            this.bt_reset_to_loader.Click += new System.EventHandler(this.bt_reset_to_loader_Click);
            // 
            // bt_reset_app
            // 
            this.bt_reset_app.Location = new System.Drawing.Point(166, 45);
            this.bt_reset_app.Name = "bt_reset_app";
            this.bt_reset_app.Size = new System.Drawing.Size(100, 27);
            this.bt_reset_app.TabIndex = 2;
            this.bt_reset_app.Text = "Reset";
            this.bt_reset_app.UseVisualStyleBackColor = true;
            this.bt_reset_app.Click += new System.EventHandler(this.bt_reset_app_Click);
            // 
            // bt_action
            // 
            this.bt_action.Location = new System.Drawing.Point(272, 45);
            this.bt_action.Name = "bt_action";
            this.bt_action.Size = new System.Drawing.Size(148, 27);
            this.bt_action.TabIndex = 3;
            this.bt_action.Text = "Trigger Action";
            this.bt_action.UseVisualStyleBackColor = true;
            this.bt_action.Click += new System.EventHandler(this.bt_action_Click);
            // 
            // tb_command
            // 
            this.tb_command.Location = new System.Drawing.Point(10, 88);
            this.tb_command.Name = "tb_command";
            this.tb_command.Size = new System.Drawing.Size(304, 20);
            this.tb_command.TabIndex = 4;
            // 
            // bt_send
            // 
            this.bt_send.Location = new System.Drawing.Point(320, 85);
            this.bt_send.Name = "bt_send";
            this.bt_send.Size = new System.Drawing.Size(100, 27);
            this.bt_send.TabIndex = 5;
            this.bt_send.Text = "Send";
            this.bt_send.UseVisualStyleBackColor = true;
            this.bt_send.Click += new System.EventHandler(this.bt_send_Click);
            // 
            // gb_settings
            // 
            this.gb_settings.Controls.Add(this.gb_wifi);
            this.gb_settings.Controls.Add(this.gb_host);
            this.gb_settings.Controls.Add(this.bt_load);
            this.gb_settings.Controls.Add(this.bt_defaults);
            this.gb_settings.Controls.Add(this.lb_networks);
            this.gb_settings.Controls.Add(this.lst_networks);
            this.gb_settings.Enabled = false;
            this.gb_settings.Location = new System.Drawing.Point(455, 12);
            this.gb_settings.Name = "gb_settings";
            this.gb_settings.Size = new System.Drawing.Size(433, 346);
            this.gb_settings.TabIndex = 2;
            this.gb_settings.TabStop = false;
            this.gb_settings.Text = "Settings";
            // 
            // gb_wifi
            // 
            this.gb_wifi.Controls.Add(this.rb_smart_config);
            this.gb_wifi.Controls.Add(this.rb_manual_config);
            this.gb_wifi.Controls.Add(this.lb_ssid);
            this.gb_wifi.Controls.Add(this.tb_ssid);
            this.gb_wifi.Controls.Add(this.lb_pass_type);
            this.gb_wifi.Controls.Add(this.cb_pass_type);
            this.gb_wifi.Controls.Add(this.lb_pass);
            this.gb_wifi.Controls.Add(this.tb_pass);
            this.gb_wifi.Controls.Add(this.bt_write_wifi);
            this.gb_wifi.Controls.Add(this.lb_status);
            this.gb_wifi.Location = new System.Drawing.Point(10, 18);
            this.gb_wifi.Name = "gb_wifi";
            this.gb_wifi.Size = new System.Drawing.Size(413, 128);
            this.gb_wifi.TabIndex = 0;
            this.gb_wifi.TabStop = false;
            this.gb_wifi.Text = "Wi-Fi";
            // 
            // rb_smart_config
            // 
            this.rb_smart_config.AutoSize = true;
            this.rb_smart_config.Checked = true;
            this.rb_smart_config.Location = new System.Drawing.Point(10, 19);
            this.rb_smart_config.Name = "rb_smart_config";
            this.rb_smart_config.TabIndex = 0;
            this.rb_smart_config.TabStop = true;
            this.rb_smart_config.Text = "Smart Config";
            this.rb_smart_config.UseVisualStyleBackColor = true;
            // 
            // rb_manual_config
            // 
            this.rb_manual_config.AutoSize = true;
            this.rb_manual_config.Location = new System.Drawing.Point(130, 19);
            this.rb_manual_config.Name = "rb_manual_config";
            this.rb_manual_config.TabIndex = 1;
            this.rb_manual_config.TabStop = true;
            this.rb_manual_config.Text = "Manual";
            this.rb_manual_config.UseVisualStyleBackColor = true;
            // 
            // lb_ssid
            // 
            this.lb_ssid.AutoSize = true;
            this.lb_ssid.Location = new System.Drawing.Point(10, 48);
            this.lb_ssid.Name = "lb_ssid";
            this.lb_ssid.TabIndex = 2;
            this.lb_ssid.Text = "SSID:";
            // 
            // tb_ssid
            // 
            this.tb_ssid.Location = new System.Drawing.Point(80, 45);
            this.tb_ssid.Name = "tb_ssid";
            this.tb_ssid.Size = new System.Drawing.Size(140, 20);
            this.tb_ssid.TabIndex = 3;
            // 
            // lb_pass_type
            // 
            this.lb_pass_type.AutoSize = true;
            this.lb_pass_type.Location = new System.Drawing.Point(232, 48);
            this.lb_pass_type.Name = "lb_pass_type";
            this.lb_pass_type.TabIndex = 4;
            this.lb_pass_type.Text = "Type:";
            // 
            // cb_pass_type
            // 
            this.cb_pass_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_pass_type.FormattingEnabled = true;
            this.cb_pass_type.Items.AddRange(new object[] {
            "NONE",
            "WEP",
            "WPA",
            "WPA2"});
            this.cb_pass_type.Location = new System.Drawing.Point(280, 45);
            this.cb_pass_type.Name = "cb_pass_type";
            this.cb_pass_type.Size = new System.Drawing.Size(120, 21);
            this.cb_pass_type.TabIndex = 5;
            // 
            // lb_pass
            // 
            this.lb_pass.AutoSize = true;
            this.lb_pass.Location = new System.Drawing.Point(10, 76);
            this.lb_pass.Name = "lb_pass";
            this.lb_pass.TabIndex = 6;
            this.lb_pass.Text = "Password:";
            // 
            // tb_pass
            // 
            this.tb_pass.Location = new System.Drawing.Point(80, 73);
            this.tb_pass.Name = "tb_pass";
            this.tb_pass.Size = new System.Drawing.Size(140, 20);
            this.tb_pass.TabIndex = 7;
            // 
            // bt_write_wifi
            // 
            this.bt_write_wifi.Location = new System.Drawing.Point(280, 71);
            this.bt_write_wifi.Name = "bt_write_wifi";
            this.bt_write_wifi.Size = new System.Drawing.Size(120, 27);
            this.bt_write_wifi.TabIndex = 8;
            this.bt_write_wifi.Text = "Write Wi-Fi";
            this.bt_write_wifi.UseVisualStyleBackColor = true;
            this.bt_write_wifi.Click += new System.EventHandler(this.bt_write_wifi_Click);
            // 
            // lb_status
            // 
            this.lb_status.AutoSize = true;
            this.lb_status.Location = new System.Drawing.Point(10, 104);
            this.lb_status.Name = "lb_status";
            this.lb_status.TabIndex = 9;
            this.lb_status.Text = "";
            // 
            // gb_host
            // 
            this.gb_host.Controls.Add(this.rb_host_domain);
            this.gb_host.Controls.Add(this.rb_host_ip);
            this.gb_host.Controls.Add(this.lb_host);
            this.gb_host.Controls.Add(this.tb_host);
            this.gb_host.Controls.Add(this.lb_port);
            this.gb_host.Controls.Add(this.tb_port);
            this.gb_host.Controls.Add(this.bt_write_host);
            this.gb_host.Controls.Add(this.lb_status_host);
            this.gb_host.Location = new System.Drawing.Point(10, 150);
            this.gb_host.Name = "gb_host";
            this.gb_host.Size = new System.Drawing.Size(413, 108);
            this.gb_host.TabIndex = 1;
            this.gb_host.TabStop = false;
            this.gb_host.Text = "Server";
            // 
            // rb_host_domain
            // 
            this.rb_host_domain.AutoSize = true;
            this.rb_host_domain.Checked = true;
            this.rb_host_domain.Location = new System.Drawing.Point(10, 19);
            this.rb_host_domain.Name = "rb_host_domain";
            this.rb_host_domain.TabIndex = 0;
            this.rb_host_domain.TabStop = true;
            this.rb_host_domain.Text = "Domain";
            this.rb_host_domain.UseVisualStyleBackColor = true;
            // 
            // rb_host_ip
            // 
            this.rb_host_ip.AutoSize = true;
            this.rb_host_ip.Location = new System.Drawing.Point(130, 19);
            this.rb_host_ip.Name = "rb_host_ip";
            this.rb_host_ip.TabIndex = 1;
            this.rb_host_ip.TabStop = true;
            this.rb_host_ip.Text = "IP Address";
            this.rb_host_ip.UseVisualStyleBackColor = true;
            // 
            // lb_host
            // 
            this.lb_host.AutoSize = true;
            this.lb_host.Location = new System.Drawing.Point(10, 48);
            this.lb_host.Name = "lb_host";
            this.lb_host.TabIndex = 2;
            this.lb_host.Text = "Host:";
            // 
            // tb_host
            // 
            this.tb_host.Location = new System.Drawing.Point(80, 45);
            this.tb_host.Name = "tb_host";
            this.tb_host.Size = new System.Drawing.Size(190, 20);
            this.tb_host.TabIndex = 3;
            // 
            // lb_port
            // 
            this.lb_port.AutoSize = true;
            this.lb_port.Location = new System.Drawing.Point(280, 48);
            this.lb_port.Name = "lb_port";
            this.lb_port.TabIndex = 4;
            this.lb_port.Text = "Port:";
            // 
            // tb_port
            // 
            this.tb_port.Location = new System.Drawing.Point(320, 45);
            this.tb_port.Name = "tb_port";
            this.tb_port.Size = new System.Drawing.Size(80, 20);
            this.tb_port.TabIndex = 5;
            // 
            // bt_write_host
            // 
            this.bt_write_host.Location = new System.Drawing.Point(280, 71);
            this.bt_write_host.Name = "bt_write_host";
            this.bt_write_host.Size = new System.Drawing.Size(120, 27);
            this.bt_write_host.TabIndex = 6;
            this.bt_write_host.Text = "Write Server";
            this.bt_write_host.UseVisualStyleBackColor = true;
            this.bt_write_host.Click += new System.EventHandler(this.bt_write_host_Click);
            // 
            // lb_status_host
            // 
            this.lb_status_host.AutoSize = true;
            this.lb_status_host.Location = new System.Drawing.Point(10, 80);
            this.lb_status_host.Name = "lb_status_host";
            this.lb_status_host.TabIndex = 7;
            this.lb_status_host.Text = "";
            // 
            // bt_load
            // 
            this.bt_load.Location = new System.Drawing.Point(10, 264);
            this.bt_load.Name = "bt_load";
            this.bt_load.Size = new System.Drawing.Size(130, 27);
            this.bt_load.TabIndex = 2;
            this.bt_load.Text = "Load Stored";
            this.bt_load.UseVisualStyleBackColor = true;
            this.bt_load.Click += new System.EventHandler(this.bt_load_Click);
            // 
            // bt_defaults
            // 
            this.bt_defaults.Location = new System.Drawing.Point(146, 264);
            this.bt_defaults.Name = "bt_defaults";
            this.bt_defaults.Size = new System.Drawing.Size(130, 27);
            this.bt_defaults.TabIndex = 3;
            this.bt_defaults.Text = "Use Defaults";
            this.bt_defaults.UseVisualStyleBackColor = true;
            this.bt_defaults.Click += new System.EventHandler(this.bt_defaults_Click);
            // 
            // lb_networks
            // 
            this.lb_networks.AutoSize = true;
            this.lb_networks.Location = new System.Drawing.Point(10, 300);
            this.lb_networks.Name = "lb_networks";
            this.lb_networks.TabIndex = 4;
            this.lb_networks.Text = "Networks:";
            // 
            // lst_networks
            // 
            this.lst_networks.FormattingEnabled = true;
            this.lst_networks.Location = new System.Drawing.Point(80, 298);
            this.lst_networks.Name = "lst_networks";
            this.lst_networks.Size = new System.Drawing.Size(343, 43);
            this.lst_networks.TabIndex = 5;
            // 
            // rtb_log
            // 
            this.rtb_log.ReadOnly = true;
            this.rtb_log.Location = new System.Drawing.Point(12, 366);
            this.rtb_log.Name = "rtb_log";
            this.rtb_log.Size = new System.Drawing.Size(430, 284);
            this.rtb_log.TabIndex = 3;
            // 
            // rtb_settings
            // 
            this.rtb_settings.ReadOnly = true;
            this.rtb_settings.Location = new System.Drawing.Point(455, 366);
            this.rtb_settings.Name = "rtb_settings";
            this.rtb_settings.Size = new System.Drawing.Size(433, 284);
            this.rtb_settings.TabIndex = 4;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 662);
            this.Controls.Add(this.rtb_settings);
            this.Controls.Add(this.rtb_log);
            this.Controls.Add(this.gb_settings);
            this.Controls.Add(this.gb_application);
            this.Controls.Add(this.gb_bootloader);
            this.Name = "Form1";
            this.Text = "DalnoRel";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.gb_bootloader.ResumeLayout(false);
            this.gb_bootloader.PerformLayout();
            this.gb_application.ResumeLayout(false);
            this.gb_application.PerformLayout();
            this.gb_settings.ResumeLayout(false);
            this.gb_settings.PerformLayout();
            this.gb_wifi.ResumeLayout(false);
            this.gb_wifi.PerformLayout();
            this.gb_host.ResumeLayout(false);
            this.gb_host.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.GroupBox gb_bootloader;
        internal System.Windows.Forms.Label lb_device;
        internal System.Windows.Forms.Label lb_firmware;
        internal System.Windows.Forms.Button bt_open;
        internal System.Windows.Forms.Button bt_program;
        internal System.Windows.Forms.Button bt_erase;
        internal System.Windows.Forms.Button bt_reset;
        internal System.Windows.Forms.Button bt_restart_loader;
        internal System.Windows.Forms.ProgressBar pb_loadprogress;
        internal System.Windows.Forms.GroupBox gb_application;
        internal System.Windows.Forms.Label lb_fw_version;
        internal System.Windows.Forms.Button bt_reset_to_loader;
        internal System.Windows.Forms.Button bt_reset_app;
        internal System.Windows.Forms.Button bt_action;
        internal System.Windows.Forms.TextBox tb_command;
        internal System.Windows.Forms.Button bt_send;
        internal System.Windows.Forms.GroupBox gb_settings;
        internal System.Windows.Forms.GroupBox gb_wifi;
        internal System.Windows.Forms.RadioButton rb_smart_config;
        internal System.Windows.Forms.RadioButton rb_manual_config;
        internal System.Windows.Forms.Label lb_ssid;
        internal System.Windows.Forms.TextBox tb_ssid;
        internal System.Windows.Forms.Label lb_pass_type;
        internal System.Windows.Forms.ComboBox cb_pass_type;
        internal System.Windows.Forms.Label lb_pass;
        internal System.Windows.Forms.TextBox tb_pass;
        internal System.Windows.Forms.Button bt_write_wifi;
        internal System.Windows.Forms.Label lb_status;
        internal System.Windows.Forms.GroupBox gb_host;
        internal System.Windows.Forms.RadioButton rb_host_domain;
        internal System.Windows.Forms.RadioButton rb_host_ip;
        internal System.Windows.Forms.Label lb_host;
        internal System.Windows.Forms.TextBox tb_host;
        internal System.Windows.Forms.Label lb_port;
        internal System.Windows.Forms.TextBox tb_port;
        internal System.Windows.Forms.Button bt_write_host;
        internal System.Windows.Forms.Label lb_status_host;
        internal System.Windows.Forms.Button bt_load;
        internal System.Windows.Forms.Button bt_defaults;
        internal System.Windows.Forms.Label lb_networks;
        internal System.Windows.Forms.ListBox lst_networks;
        internal System.Windows.Forms.RichTextBox rtb_log;
        internal System.Windows.Forms.RichTextBox rtb_settings;
    }
}
