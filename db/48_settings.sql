-- 新库上各作业必需的系统参数（GblSetting），已有时不重复插入：
-- CashierReportFileName：收据模板（066 PrintHelper、欠费管理收费后自动打印、038 PrintHelper 按发票与明细打印），
--   须以 "CashierNew" 开头（取其后缀拼 CashierNewEMP 子报表名）；130x100 在各处都取简短的参数集，不另需顾问、标志与二维码
-- WasteReportFileName：医疗废物登记的空白表（ClinicalWasteBlank 通用，ClinicalWasteBlank1 为特殊单位），无此参数时不打印
-- IsPrintCode：收据是否带二维码（模板设置界面返回时与所选比较）
-- MaxLengthOfUserID、ESFServerIP、ESFPort：App.config 的 IsEnableConversation 为 1 时登录窗口（049 LoginWindow.OpenMainWindow）
--   连接通讯服务器所用：用户 ID（工号或第三方编码，网站开通的诊所管理员为 11 位手机号）的最大长度（byte），服务器为本机
-- YbLoginId、YbLoginPassword：医保接口（071 YBFuntion.Login）登录医保平台所用的操作员号与密码
USE alnedor;
INSERT INTO GblSetting (KeyNum, SetValue, DescRIBTION)
SELECT k, v, d FROM (
  SELECT 'CashierReportFileName' AS k, 'CashierNew130x100' AS v, '收据模板' AS d UNION ALL
  SELECT 'WasteReportFileName', 'ClinicalWasteBlank', '医疗废物空白表模板' UNION ALL
  SELECT 'IsPrintCode', 'False', '收据带二维码' UNION ALL
  SELECT 'MaxLengthOfUserID', '20', '通讯用户ID最大长度' UNION ALL
  SELECT 'ESFServerIP', '127.0.0.1', '通讯服务器地址' UNION ALL
  SELECT 'ESFPort', '4530', '通讯服务器端口' UNION ALL
  SELECT 'YbLoginId', 'demo_operator', '医保平台登录操作员号' UNION ALL
  SELECT 'YbLoginPassword', '<LOGIN_PASSWORD>', '医保平台登录密码'
) s WHERE NOT EXISTS (SELECT 1 FROM GblSetting g WHERE g.KeyNum = s.k);
-- 诊所的收据模板（BsLocation.CashierReport，收据模板设置界面所存，038 PrintHelper 按收费单打印时读取）：未设时取同一模板
UPDATE BsLocation SET CashierReport = 'CashierNew130x100' WHERE IFNULL(CashierReport, '') = '';
